/*
 * xUnit tests that open a sample page through PluginHost and check what its handlers do on
 * loading, mouse entry, playback and seeking. Open stores the page in a field that Find reads, so
 * each test calls Open first.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Silverlight.Samples.Controls;
using Xunit;

// One class: the tests change the current folder, so they run in turn.
public class PageTests
{
    Canvas page;

    /// <summary>
    /// The project folders are taken to sit four levels above the test output folder.
    /// </summary>
    void Open(string part) => page = PluginHost.Open(AppContext.BaseDirectory + "../../../../" + part + "/Page.xaml");

    T Find<T>(string name) => (T)page.FindName(name);

    [Fact]
    public void MouseEnterShowsTheDay()
    {
        Open("SilverlightProject1");
        var text = Find<TextBlock>("textBlock");
        text.RaiseMouseEnter();
        Assert.Equal("Hoy es " + DateTime.Now.DayOfWeek, text.Text);
    }

    [Fact]
    public void OpeningShowsTheTrack()
    {
        Open("ReproductorAudio");
        Assert.Equal("PerfectBlueBuildings.mp3", Find<TextBlock>("trackNameTextBlock").Text);
        Assert.Equal("00:06", Find<TextBlock>("tackTimeTotalTextBlock").Text);
        Assert.Equal(new ValueRange(0, 6192), Find<ProgressSlider>("audioPositionSlider").Range);
    }

    [Fact]
    public void PlayingTicksUntilTheEnd()
    {
        Open("ReproductorAudio");
        var slider = Find<ProgressSlider>("audioPositionSlider");
        Thread.Sleep(1500);
        Assert.InRange(slider.Value, 1000, 1600);
        Assert.Equal("00:01", Find<TextBlock>("tackTimeNowTextBlock").Text);
        // By now the 6192 ms track has ended, so the test expects the slider to stay put even
        // after Position is set back to zero.
        Thread.Sleep(9500);
        var end = slider.Value;
        Find<MediaElement>("mediaElement").Position = TimeSpan.Zero;
        Thread.Sleep(500);
        Assert.Equal(end, slider.Value);
    }

    [Fact]
    public void MovingTheSliderSeeks()
    {
        Open("ReproductorAudio");
        var media = Find<MediaElement>("mediaElement");
        var slider = Find<ProgressSlider>("audioPositionSlider");
        // Holding the gate keeps timer callbacks from running between the seeks and their checks.
        lock (PluginHost.Gate)
        {
            slider.Value = 2000;
            Assert.InRange(media.Position.TotalMilliseconds, 2000, 2100);
            // Past the end goes to the end.
            slider.Value = 1e9;
            Assert.Equal(6192, media.Position.TotalMilliseconds);
        }
    }
}

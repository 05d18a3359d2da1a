using System;
using System.Windows;
using System.Windows.Controls;
using Xunit;

// One class, so that the tests, which change the current folder, run in turn.
public class PageTests
{
    Canvas page;

    void Open(string part) => page = PluginHost.Open(AppContext.BaseDirectory + "../../../../" + part + "/src/Page.xaml");

    T Find<T>(string name) => (T)page.FindName(name);

    [Fact]
    public void MouseEnterShowsTheDay()
    {
        Open("001_SilverlightProject1");
        var text = Find<TextBlock>("textBlock");
        text.RaiseMouseEnter();
        Assert.Equal("Hoy es " + DateTime.Now.DayOfWeek, text.Text);
    }
}

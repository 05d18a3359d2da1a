/*
 * Plays one audio file on a canvas page, showing the track name, total length and elapsed time,
 * with a slider for seeking. Page_Loaded looks up the named elements, wires the handlers and only
 * then sets the media source. While playing, a storyboard runs as a timer that restarts itself;
 * each completion copies the playback position to the slider and elapsed-time text. The shared
 * ticking flag marks those copies so the slider handler does not seek.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using Silverlight.Samples.Controls;

namespace ReproductorAudio
{
    public class Page : Canvas
    {
        Storyboard positionUpdate;
        DoubleAnimation timer;
        MediaElement mediaElement;
        ProgressSlider audioPositionSlider;
        TextBlock trackNameTextBlock;
        TextBlock tackTimeNowTextBlock;
        TextBlock tackTimeTotalTextBlock;
        String mp3File = "PerfectBlueBuildings.mp3";
        TimeSpan duration;
        /// <summary>
        /// True only while a timer completion is writing the slider value.
        /// </summary>
        bool ticking;

        void InitializeComponent()
        {
            this.positionUpdate = base.FindName("positionUpdate") as Storyboard;
            this.timer = base.FindName("timer") as DoubleAnimation;
            this.mediaElement = base.FindName("mediaElement") as MediaElement;
            this.audioPositionSlider = base.FindName("audioPositionSlider") as ProgressSlider;
            this.trackNameTextBlock = base.FindName("trackNameTextBlock") as TextBlock;
            this.tackTimeNowTextBlock = base.FindName("tackTimeNowTextBlock") as TextBlock;
            this.tackTimeTotalTextBlock = base.FindName("tackTimeTotalTextBlock") as TextBlock;
        }

        public void Page_Loaded(Object o, EventArgs e)
        {
            // Required to initialize variables
            InitializeComponent();
            mediaElement.MediaOpened += new EventHandler(mediaElement_MediaOpened);
            mediaElement.CurrentStateChanged += new EventHandler(mediaElement_CurrentStateChanged);

            audioPositionSlider.ValueChanged += new EventHandler(audioPositionSlider_ValueChanged);
            positionUpdate.Completed += new EventHandler(positionUpdate_Completed);
            mediaElement.Source = new Uri(mp3File, UriKind.RelativeOrAbsolute);
        }

        void positionUpdate_Completed(object sender, EventArgs e)
        {            
            try
            {
                // Set before the slider write, because that write raises ValueChanged at once.
                ticking = true;
                this.audioPositionSlider.Value = mediaElement.Position.TotalMilliseconds;

                // The int cast drops fractional milliseconds, e.g. 83456.7 ms becomes 83456, shown
                // as "01:23".
                duration = TimeSpan.FromMilliseconds((int)mediaElement.Position.TotalMilliseconds);
                this.tackTimeNowTextBlock.Text = string.Format("{0:00}:{1:00}", (int)duration.TotalMinutes, duration.Seconds);
            }
            finally
            {
                ticking = false;
                // Restarting in finally keeps the loop alive even if an update throws.
                this.positionUpdate.Begin();
            }
        }

        void mediaElement_CurrentStateChanged(object sender, EventArgs e)
        {
            // Any state other than "Playing" stops the refresh loop.
            if (mediaElement.CurrentState == "Playing")
                this.positionUpdate.Begin();
            else
                this.positionUpdate.Stop();
               
        }

        // A tick also sets the slider; only the user's moves seek.
        void audioPositionSlider_ValueChanged(object sender, EventArgs e)
        {
            if (!ticking)
                this.mediaElement.Position = TimeSpan.FromMilliseconds(this.audioPositionSlider.Value);            
        }

        void mediaElement_MediaOpened(object sender, EventArgs e)
        {
            // Slider units are milliseconds, matching the positions that ticks write and seeks
            // read.
            this.audioPositionSlider.Range = new ValueRange(0, mediaElement.NaturalDuration.TimeSpan.TotalMilliseconds);
            this.trackNameTextBlock.Text = mediaElement.Source.ToString();

            duration = mediaElement.NaturalDuration.TimeSpan;
            // Whole minutes come from TotalMinutes, so 75 minutes shows as "75:00" rather than
            // wrapping at an hour.
            this.tackTimeTotalTextBlock.Text = string.Format("{0:00}:{1:00}", (int)duration.TotalMinutes, duration.Seconds);
        }
    }
}

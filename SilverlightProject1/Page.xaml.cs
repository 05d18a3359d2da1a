/*
 * A Silverlight canvas page that looks up its named storyboard and text block once loaded, and on
 * mouse hover replaces the hovered text block's text with the current weekday.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SilverlightProject1
{
    public class Page : Canvas
    {
        private Storyboard Rotate;
        private TextBlock textBlock;

        public Page()
        {
        }

        /// <summary>
        /// The "as" casts leave a field null if no element has that name or it has another type.
        /// </summary>
        private void InitializeComponent()
        {
            Rotate = FindName("Rotate") as Storyboard;
            textBlock = FindName("textBlock") as TextBlock;
        }

        public void Page_Loaded(object o, EventArgs e)
        {
            // The fields are filled only here, so they stay null until this Loaded handler runs.
            InitializeComponent();
        }

        /// <summary>
        /// The sender is cast directly, so raising this event from anything but a TextBlock throws
        /// InvalidCastException.
        /// </summary>
        public void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Text = "Hoy es " + DateTime.Now.DayOfWeek.ToString();
        }
    }
}

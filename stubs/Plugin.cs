// Stand-in for the plug-in that hosts the pages, and its sample controls: no drawing, no sound.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NLayer;

namespace System.Windows
{
    public static class PluginHost
    {
        // Events run one at a time under this lock, as on the plug-in's thread.
        public static readonly object Gate = new();

        public static Controls.Canvas Open(string path)
        {
            var page = (Controls.Canvas)XamlReader.Load(File.ReadAllText(path));
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            lock (Gate)
                page.RaiseLoaded();
            return page;
        }
    }

    /// <summary>
    /// Only wraps a TimeSpan, with no Automatic or Forever value, unlike Silverlight's Duration.
    /// </summary>
    public record struct Duration(TimeSpan TimeSpan);

    public class DependencyObject
    {
        internal readonly List<DependencyObject> Children = new();
        protected int run;

        public string Name { get; set; }

        internal IEnumerable<DependencyObject> All => Children.SelectMany(child => child.All).Prepend(this);

        public object FindName(string name) => All.FirstOrDefault(element => element.Name == name);

        // Runs the action after the wait unless run changes.
        internal void After(TimeSpan wait, Action action)
        {
            int current = ++run;
            Threading.Tasks.Task.Delay(wait).ContinueWith(task => { lock (PluginHost.Gate) if (current == run) action(); });
        }
    }

    public static class XamlReader
    {
        public static object Load(string xaml) => Build(null, XElement.Parse(xaml));

        static DependencyObject Build(DependencyObject page, XElement xml)
        {
            var type = (string)xml.Attributes().FirstOrDefault(a => a.Name.LocalName == "Class") ?? xml.Name.LocalName;
            var element = (DependencyObject)Activator.CreateInstance(
                typeof(XamlReader).Assembly.GetTypes().First(t => t.FullName == type || t.Name == type));
            page ??= element;
            foreach (var attribute in xml.Attributes())
                if (element.GetType().GetEvent(attribute.Name.LocalName) is { } handler)
                    handler.AddEventHandler(element, Delegate.CreateDelegate(handler.EventHandlerType, page, attribute.Value));
                else if (element.GetType().GetProperty(attribute.Name.LocalName) is { } property)
                    property.SetValue(element, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value));
            // A property element, such as Canvas.Resources, hands on its children.
            foreach (var child in xml.Elements().SelectMany(e => e.Name.LocalName.Contains('.') ? e.Elements() : [e]))
                element.Children.Add(Build(page, child));
            return element;
        }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : EventArgs
    {
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
}

namespace System.Windows.Controls
{
    public class Canvas : DependencyObject
    {
        public event EventHandler Loaded;

        public void RaiseLoaded() => Loaded?.Invoke(this, EventArgs.Empty);
    }

    public class TextBlock : DependencyObject
    {
        public event Input.MouseEventHandler MouseEnter;

        public string Text { get; set; }

        public void RaiseMouseEnter() => MouseEnter?.Invoke(this, new Input.MouseEventArgs());
    }

    public class MediaElement : DependencyObject
    {
        TimeSpan length, start;
        Diagnostics.Stopwatch clock = new();

        public event EventHandler MediaOpened, CurrentStateChanged;

        public string CurrentState { get; private set; }

        public Duration NaturalDuration => new(length);

        public Uri Source
        {
            get;
            set
            {
                field = value;
                // Here the file is read and MediaOpened is raised before the setter returns,
                // unlike Silverlight, where media opens asynchronously and MediaOpened comes
                // later.
                using (var file = new MpegFile(value.OriginalString))
                    length = file.Duration;
                MediaOpened?.Invoke(this, EventArgs.Empty);
                Enter("Playing", TimeSpan.Zero);
            }
        }

        public TimeSpan Position
        {
            get => Within(CurrentState == "Playing" ? start + clock.Elapsed : start);
            set
            {
                start = Within(value);
                clock.Restart();
                if (CurrentState == "Playing")
                    After(length - start, () => Enter("Paused", length));
            }
        }

        TimeSpan Within(TimeSpan time) => time < length ? time : length;

        void Enter(string state, TimeSpan position)
        {
            CurrentState = state;
            Position = position;
            CurrentStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class DoubleAnimation : DependencyObject
    {
        public TimeSpan Duration { get; set; }
    }

    public class Storyboard : DependencyObject
    {
        public event EventHandler Completed;

        /// <summary>
        /// Only waits for the first child's Duration and then raises Completed, changing no
        /// property, unlike Silverlight, where a storyboard animates its targets over that time.
        /// </summary>
        public void Begin() => After(((DoubleAnimation)Children[0]).Duration, () => Completed?.Invoke(this, EventArgs.Empty));

        public void Stop() => run++;
    }
}

namespace Silverlight.Samples.Controls
{
    public record ValueRange(double Minimum, double Maximum);

    public class ProgressSlider : System.Windows.DependencyObject
    {
        public event EventHandler ValueChanged;

        public ValueRange Range { get; set; }

        public double Value
        {
            get;
            set
            {
                field = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

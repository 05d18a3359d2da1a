// Opens the page at args[0] and takes the moves that the README names.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Silverlight.Samples.Controls;

var page = PluginHost.Open(args[0]);
for (string line; (line = Console.ReadLine()) != null;)
{
    var move = line.Split(' ');
    lock (PluginHost.Gate)
    {
        var element = page.FindName(move[0]);
        if (element is ProgressSlider slider && move.Length == 2)
            slider.Value = double.Parse(move[1]);
        (element as TextBlock)?.RaiseMouseEnter();
        Console.WriteLine(string.Join(" | ", page.All.OfType<TextBlock>().Select(t => t.Text)));
    }
}

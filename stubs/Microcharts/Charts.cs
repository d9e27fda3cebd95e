// Stand-in for Microcharts: the line chart description (entries, line and point settings) the report view models build.
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public class Entry
    {
        public Entry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; }

        public SKColor TextColor { get; set; }
    }

    public enum LineMode
    {
        Spline,
        Straight,
    }

    public enum PointMode
    {
        Circle,
    }

    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; } = Enumerable.Empty<Entry>();

        public float LabelTextSize { get; set; }
    }

    public class LineChart : Chart
    {
        public float LineSize { get; set; }

        public LineMode LineMode { get; set; }

        public PointMode PointMode { get; set; }

        public float PointSize { get; set; }
    }
}

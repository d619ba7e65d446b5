using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using RuskoNieJeHanba;

/// <summary>
/// Ramki roi każdego typu, w punktach źródła (wideo).
/// </summary>
[DataContract]
public sealed class RoisCollection
{
    [DataMember]
    private Dictionary<RoiType, List<List<Point>>> rois = new Dictionary<RoiType, List<List<Point>>>();

    public RoisCollection(RoiType currentType)
    {
        CurrentType = currentType;
    }

    [DataMember]
    public RoiType CurrentType { get; set; }

    [DataMember]
    public int SourceWidth { get; set; }

    [DataMember]
    public int SourceHeight { get; set; }

    public Brush ActiveColor
    {
        get { return CurrentType == RoiType.Entry ? Brushes.LimeGreen : Brushes.Red; }
    }

    public int CountForCurrentType()
    {
        return SetAndGetCurrentRois().Count;
    }

    /// <summary>
    /// Ramki aktualnego typu; lista powstaje, jeżeli jej jeszcze nie ma.
    /// </summary>
    public List<List<Point>> SetAndGetCurrentRois()
    {
        List<List<Point>> current;
        if (!rois.TryGetValue(CurrentType, out current))
        {
            current = new List<List<Point>>();
            rois[CurrentType] = current;
        }
        return current;
    }

    /// <summary>
    /// Dodaje zamknięty wielokąt, chyba że jego krawędź przecina krawędź ramki już zapisanej.
    /// </summary>
    public bool AddRois(List<Point> polygon)
    {
        if (rois.Values.SelectMany(list => list).Any(held => Crosses(polygon, held)))
            return false;
        SetAndGetCurrentRois().Add(polygon);
        return true;
    }

    public void DeleteOnlyCurrentRois()
    {
        SetAndGetCurrentRois().Clear();
    }

    private static bool Crosses(List<Point> first, List<Point> second)
    {
        for (int i = 1; i < first.Count; i++)
            for (int j = 1; j < second.Count; j++)
                if (Side(first[i - 1], first[i], second[j - 1]) * Side(first[i - 1], first[i], second[j]) < 0
                    && Side(second[j - 1], second[j], first[i - 1]) * Side(second[j - 1], second[j], first[i]) < 0)
                    return true;
        return false;
    }

    private static double Side(Point from, Point to, Point p)
    {
        return (to.X - from.X) * (p.Y - from.Y) - (to.Y - from.Y) * (p.X - from.X);
    }
}

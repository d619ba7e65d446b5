using System.Collections.Generic;
using System.Windows;
using RuskoNieJeHanba;
using Xunit;

public class RoisCollectionTests
{
    /// <summary>
    /// Five points, the last repeating the first to close the polygon.
    /// </summary>
    private static List<Point> Square(double left, double top, double size) => new List<Point>
    {
        new Point(left, top), new Point(left + size, top), new Point(left + size, top + size), new Point(left, top + size), new Point(left, top)
    };

    [Fact]
    public void AddRoisKeepsAPolygonAndCountsIt()
    {
        RoisCollection rois = new RoisCollection(RoiType.Entry);

        Assert.True(rois.AddRois(Square(0, 0, 10)));
        Assert.Equal(1, rois.CountForCurrentType());
    }

    [Fact]
    public void APolygonCrossingAHeldRoiOfAnyTypeIsRefusedAndOneInsideIsKept()
    {
        RoisCollection rois = new RoisCollection(RoiType.Entry);
        List<Point> held = Square(0, 0, 10);
        rois.AddRois(held);
        rois.CurrentType = RoiType.Exit;

        // Crossing an Entry ROI refuses an Exit polygon too.
        Assert.False(rois.AddRois(Square(5, 5, 10)));
        Assert.Equal(0, rois.CountForCurrentType());
        // Lying wholly inside the held square does not count as crossing it.
        Assert.True(rois.AddRois(Square(2, 2, 3)));
        rois.CurrentType = RoiType.Entry;
        // The inner polygon went to Exit, so Entry still holds only the first square.
        Assert.Equal(new[] { held }, rois.SetAndGetCurrentRois());
    }

    [Fact]
    public void DeleteOnlyCurrentRoisDropsTheCurrentTypeOnly()
    {
        RoisCollection rois = new RoisCollection(RoiType.Entry);
        rois.AddRois(Square(0, 0, 10));
        rois.CurrentType = RoiType.Exit;
        rois.AddRois(Square(20, 0, 10));

        rois.DeleteOnlyCurrentRois();

        Assert.Equal(0, rois.CountForCurrentType());
        rois.CurrentType = RoiType.Entry;
        Assert.Equal(1, rois.CountForCurrentType());
    }
}

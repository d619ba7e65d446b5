/*
 * Lets the user draw polygonal regions of interest on a WPF canvas and keeps them in source-frame
 * coordinates in a RoisCollection, persisted to a file under the application data folder. Left
 * clicks add vertices, mouse moves redraw the stored polygons plus a preview line to the cursor,
 * and a right click closes, scales and stores the polygon. Stored points are scaled to canvas size
 * on each redraw and scaled back on commit, both through SourceWidth and SourceHeight. Mouse input
 * is ignored until IsActive is set, which EnableDrawing does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using RuskoNieJeHanba;
using System.Runtime.Serialization;
using System.IO;

public sealed class RoiCanvasController
{
    /// <summary>
    /// Folder in the roaming application data directory; Save creates it before writing the regions
    /// file.
    /// </summary>
    private static string HelperFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Localization.Helper_FileName);

    private static string ROISFile = System.IO.Path.Combine(HelperFolder, Localization.Roi_File_Name);

    private Canvas playbackControlRoi;

    public RoisCollection Rois { get; set; }

    private bool _IsSelectionActive = false;

    public bool IsActive
    {
        get { return _IsSelectionActive; }
        set { _IsSelectionActive = value; }
    }

    public int SourceWidth
    {
        get
        {
            if (Rois != null) return Rois.SourceWidth;
            else return 0;
        }
        set
        {
            Rois.SourceWidth = value;
        }
    }

    public int SourceHeight
    {
        get
        {
            if (Rois != null) return Rois.SourceHeight;
            else return 0;
        }
        set
        {
            Rois.SourceHeight = value;
        }
    }

    private bool isInRoiDrawing = false;

    private List<Point> polyRoiPoints;

    /// <summary>
    /// True when the next left click starts a new polygon, false while one is being built.
    /// </summary>
    private bool isCurrentPointSet = true;

    public RoiCanvasController(Canvas canvasToDraw)
    {
        playbackControlRoi = canvasToDraw;
        isInRoiDrawing = false;
        isCurrentPointSet = true;

        playbackControlRoi.MouseLeftButtonDown += RoiControl_MouseLeftButtonDown;
        playbackControlRoi.MouseMove           += RoiControl_MouseMove;
        playbackControlRoi.MouseRightButtonDown+= RoiControl_MouseRightButtonDown;

        Load();
    }

    /// <summary>
    /// Tryb rysowania, jeżeli jest zakończony aktualizuj ramki roi.
    /// </summary>
    public void EnableDrawing()
    {
        IsActive = true;
        RedrawRois();
    }

    /// <summary>
    /// Rozpocznij ramkę roi.
    /// </summary>
    void RoiControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!IsActive) return;
        // The limit is checked on every click, so even a polygon already in progress cannot gain
        // points once the current type has five regions.
        if (Rois.CountForCurrentType() >= 5)
        {
            MessageBox.Show(Localization.Messages_MaxRoisReached);
            return;
        }
        isInRoiDrawing = true;
        if (isCurrentPointSet)
        {
            polyRoiPoints = new List<Point>();
            isCurrentPointSet = false;
        }
        Point point = e.GetPosition(playbackControlRoi);
        // The preview is drawn before the point is stored, so it ends at the new point; its copy
        // is truncated to whole pixels, but the stored point keeps its fractions.
        DrawPendingSegment(point);
        polyRoiPoints.Add(point);
        // Marking the event handled stops a click on a preview polyline from bubbling up to the
        // canvas and adding the same point twice.
        e.Handled = true;
    }

    void RoiControl_MouseMove(object sender, MouseEventArgs e)
    {
        if (!IsActive || !isInRoiDrawing)
            return;

        // Redrawing first clears the previous preview, so only one line to the cursor is visible
        // at a time.
        RedrawRois();
        DrawPendingSegment(e.GetPosition(playbackControlRoi));
    }

    void RoiControl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!IsActive || !isInRoiDrawing)
            return;

        // Only three to ten clicked vertices are accepted; any other count discards the points.
        if (polyRoiPoints.Count < 3 || polyRoiPoints.Count > 10)
        {
            polyRoiPoints.Clear();
            MessageBox.Show(Localization.Messages_InvalidRoisPointsCount);
        }
        else
        {
            // Repeating the first point closes the ring, so a five-click polygon is stored with
            // six points.
            polyRoiPoints.Add(polyRoiPoints.First());
            polyRoiPoints = polyRoiPoints.Select(ScaleUpPoint).ToList();

            // A false result from AddRois is reported to the user as regions crossing each other.
            if (!Rois.AddRois(polyRoiPoints))
            {
                MessageBox.Show(Localization.Messages_RoisCrossesEachOther);
            }
        }
        isCurrentPointSet = true;
        isInRoiDrawing = false;
        RedrawRois();
    }

    /// <summary>
    /// Aktualizuje ramki roi.
    /// </summary>
    public void RedrawRois()
    {
        ClearCanvas();
        if (!IsActive) return;
        foreach (List<Point> roiPoints in Rois.SetAndGetCurrentRois())
        {
            List<Point> list = new List<Point>(roiPoints.Count);
            foreach (Point p in roiPoints)
            {
                Point point = new Point();
                // Source to canvas: with a source width of 1920 and a canvas width of 960 the
                // factor is 0.5, so x 1000 is drawn at 500.
                point.X = p.X * (playbackControlRoi.ActualWidth / SourceWidth);
                point.Y = p.Y * (playbackControlRoi.ActualHeight / SourceHeight);
                list.Add(point);
            }
            DrawPolygon(list, Rois.ActiveColor);
        }
    }

    public void DrawPolygon(List<Point> roiPoints, Brush polyColour)
    {
        Polygon poly = new Polygon();
        PointCollection collection = new PointCollection();

        foreach (Point p in roiPoints)
            collection.Add(p);

        poly.Points = collection;
        poly.Stroke = polyColour;
        poly.Fill = polyColour;
        poly.Opacity = 0.3;

        playbackControlRoi.Children.Add(poly);
    }

    public void DrawPendingSegment(Point point)
    {
        Polyline poly = new Polyline();
        PointCollection collection = new PointCollection();
        foreach (Point p in polyRoiPoints)
        {
            collection.Add(p);
        }
        point.X = (int)point.X;
        point.Y = (int)point.Y;
        collection.Add(point);

        poly.Points = collection;
        poly.Stroke = Rois.ActiveColor;
        poly.StrokeThickness = 3;
        playbackControlRoi.Children.Add(poly);

        // The preview lies on top of the canvas, so it forwards its own mouse events to the same
        // handlers.
        poly.MouseLeftButtonDown += RoiControl_MouseLeftButtonDown;
        poly.MouseMove += RoiControl_MouseMove;
        poly.MouseRightButtonDown += RoiControl_MouseRightButtonDown;
    }

    public void Cancel()
    {
        // Only regions of the current type are deleted, and any half-drawn polygon is dropped.
        Rois.DeleteOnlyCurrentRois();
        isInRoiDrawing = false;
        isCurrentPointSet = true;

        if (polyRoiPoints != null && polyRoiPoints.Count > 0)
            polyRoiPoints.Clear();
    }

    public void ClearCanvas()
    {
        playbackControlRoi.Children.Clear();
    }

    public void Save()
    {
        Directory.CreateDirectory(HelperFolder);
        DataContractSerializer serializer = new DataContractSerializer(typeof(RoisCollection));
        // FileMode.Create overwrites any earlier file.
        Stream writer = new FileStream(ROISFile, FileMode.Create, FileAccess.Write);
        serializer.WriteObject(writer, Rois);
        writer.Close();
    }

    /// <summary>
    /// Returns true only when the file deserializes; any failure, including a missing file, leaves
    /// a new Entry collection, deletes an existing unreadable file where it can, and returns false.
    /// </summary>
    public bool Load()
    {
        try
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(RoisCollection));
            using (FileStream inFile = new FileStream(ROISFile, FileMode.Open, FileAccess.Read))
            {
                Rois = (RoisCollection)serializer.ReadObject(inFile);
            }
        }
        catch (Exception)
        {
            Rois = new RoisCollection(RoiType.Entry);

            if (File.Exists(ROISFile))
            {
                try
                {
                    File.Delete(ROISFile);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Inverse of the redraw scaling: with a canvas width of 960 and a source width of 1920, a
    /// click at x 480 becomes 960. Point is a struct, so the argument copy is changed and returned.
    /// </summary>
    private Point ScaleUpPoint(Point p)
    {
        p.X *= (SourceWidth / playbackControlRoi.ActualWidth);
        p.Y *= (SourceHeight / playbackControlRoi.ActualHeight);
        return p;
    }
}

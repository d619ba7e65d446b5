using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RuskoNieJeHanba;

internal static class Program
{
    [STAThread]
    public static void Main()
    {
        Application application = new Application();
        Canvas canvas = new Canvas { Background = Brushes.Black };
        Window window = new Window { Title = "PaulaLite", Width = 800, Height = 600, Content = canvas };
        RoiCanvasController controller = new RoiCanvasController(canvas);
        PaulaLiteDetector detector = new PaulaLiteDetector();

        canvas.Loaded += (sender, e) =>
        {
            if (controller.SourceWidth == 0 || controller.SourceHeight == 0)
            {
                controller.SourceWidth = (int)canvas.ActualWidth;
                controller.SourceHeight = (int)canvas.ActualHeight;
            }
            controller.EnableDrawing();
        };
        window.KeyDown += (sender, e) =>
        {
            if (e.Key != Key.Escape) return;
            controller.Cancel();
            controller.RedrawRois();
        };
        if (detector.Mode == DetectorMode.Cpu)
        {
            detector.LoadRois(controller.Rois.CurrentType, controller.Rois.SetAndGetCurrentRois()
                .SelectMany(roi => new[] { roi.Select(p => (float)p.X).ToArray(), roi.Select(p => (float)p.Y).ToArray() })
                .ToList());
        }
        window.Closing += (sender, e) =>
        {
            controller.Save();
            if (detector.Mode == DetectorMode.Cpu) detector.Dispose();
        };
        application.Run(window);
    }
}

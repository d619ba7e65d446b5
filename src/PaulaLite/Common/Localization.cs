public static class Localization
{
    public const string Helper_FileName = "PaulaLite";

    public const string Roi_File_Name = "Rois.xml";

    public const string Messages_MaxRoisReached = "No more than 5 regions of one type can be drawn.";

    public const string Messages_InvalidRoisPointsCount = "A region needs 3 to 10 points.";

    public const string Messages_RoisCrossesEachOther = "A region must not cross another one.";
}

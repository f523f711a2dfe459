/*
 * Lists the export targets Excel, Pdf and Image, numbered upward from 1.
 */
namespace DORDAREN.Modules.Summary.Util
{
    public enum ExportType
    {
        Excel = 1,
        Pdf,
        Image
    }
}

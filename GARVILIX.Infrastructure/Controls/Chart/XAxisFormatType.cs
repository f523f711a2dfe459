/*
 * Five named X axis format choices, with explicit values one to five.
 */
namespace GARVILIX.Infrastructure.Controls.Chart
{
    public enum XAxisFormatType
    {
        OneDay = 1,
        OneMonth = 2,
        OneYear = 3,
        DateRange = 4,
        OneYearShort = 5
    }
}

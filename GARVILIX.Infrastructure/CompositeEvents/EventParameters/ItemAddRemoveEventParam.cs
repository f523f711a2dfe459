/*
 * Carries a selected symbol, its price and change figures as strings, and a symbol list, each
 * settable independently.
 */
namespace GARVILIX.Infrastructure.CompositeEvents.EventParameters
{
    public class ItemAddRemoveEventParam
    {
        public string SelectedSymbol { get; set; }
        public string CurrentPrice { get; set; }
        public string Change { get; set; }
        public string ChangePercent { get; set; }
        public System.Collections.Generic.List<string> SymbolList { get; set; }
    }
}

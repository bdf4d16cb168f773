namespace MiroLin
{
    partial class ThisRibbonCollection
    {
        internal RibbonMiroLin RibbonMiroLin
        {
            get { return this.GetRibbon<RibbonMiroLin>(); }
        }
    }
}

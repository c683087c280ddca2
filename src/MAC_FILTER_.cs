namespace CalsaRix
{
    //Set whether sellezo mac-filter hms mac filter 
    public struct MAC_FILTER_
    {
        public bool Sellezo;
        public bool Hms;
        public bool Oth;
    }
}

namespace CalsaRix
{
    /// <summary>
    /// An adapter entry of the Network Setting combo box: shows Text, carries the adapter's IP.
    /// </summary>
    public class ComboBoxItem
    {
        public string Text { get; set; }
        public string IP { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}

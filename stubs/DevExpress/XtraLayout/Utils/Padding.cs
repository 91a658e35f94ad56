// Stands in for DevExpress (DevExpress.XtraLayout.Utils.Padding): the space inside a layout item or group.
namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;

        public Padding(int Left, int Right, int Top, int Bottom)
        {
            this.Left = Left;
            this.Right = Right;
            this.Top = Top;
            this.Bottom = Bottom;
        }
    }
}

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// .hwp 파일 형식의 HwpMetadata.
    /// </summary>
    public abstract class HwpMeta
    {
        private int nID;

        /// <summary>
        /// Gets or sets the ID of information.
        /// </summary>
        public int ID
        {
            get => nID;
            set => nID = value;
        }
    }
}

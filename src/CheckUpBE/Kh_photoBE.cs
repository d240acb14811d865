namespace CheckUpBE
{
    /// <summary>
    /// 客户照片（KH_PHOTO）
    /// </summary>
    public class Kh_photoBE
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        public int Cid { get; set; }

        /// <summary>
        /// 照片
        /// </summary>
        public byte[] Photo { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public int Create_by { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public int Modify_by { get; set; }

        /// <summary>
        /// 使用状态
        /// </summary>
        public int Use_state_id { get; set; }

        /// <summary>
        /// 照片注记
        /// </summary>
        public string Photo_memo { get; set; }
    }
}

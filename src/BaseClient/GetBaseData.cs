/*
 * Holds the current user's customer table in one static field that starts empty.
 */
using System.Data;

namespace BaseClient
{
    public static class GetBaseData
    {
        /// <summary>
        /// 当前用户的客户，由调用方填写
        /// </summary>
        public static DataTable UserCs = new DataTable();
    }
}

// Stand-in: the client of the file-management service, which is not part of this source.
// OparateAddress.DelBill only creates it; it does nothing.
namespace BaseClient
{
    public class CallFileManageService
    {
    }
}

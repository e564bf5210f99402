// 清除缓存: 清空任务列表、采集到的数据和表格
using System.Windows.Forms;
using Obremex.Download;
using Obremex.Download.Core;

public static class UserEvent
{
    public static void btnClear_click(MultiTaskForm form)
    {
        GatherManager.Instance.ClearSite();
        // Both site collections are emptied inside one lock on lock_site_data, so code holding
        // that lock never sees one cleared without the other.
        lock (form.lock_site_data)
        {
            form._listSiteSetData.Clear();
            form._htMapSiteSet.Clear();
        }
        DataGridView dgv = form.c("dgvTask") as DataGridView;
        dgv.RowCount = 0;
        dgv.Invalidate();
    }
}

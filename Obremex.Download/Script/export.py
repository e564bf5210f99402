# 导出: 把采集到的数据行写成CSV文件，放在保存目录下，路径写入 Global.Tip
import System
from System.IO import Path, File
from System.Text import Encoding
from Obremex.CommonLib.App import Global
from Obremex.Download.Core import GatherManager

def csv_line(values):
    return ",".join('"' + str(v).replace('"', '""') + '"' for v in values)

def run(form):
    data = GatherManager.Instance.DataPackages
    if data.Cells.Count == 0:
        Global.Tip = "没有可导出的数据"
        return None
    lines = [csv_line(data.Columns)] + [csv_line(row) for row in data.Cells]
    path = Path.Combine(Global.config.getValue("ResourceSaveFolder"), "export_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv")
    File.WriteAllText(path, "\r\n".join(lines) + "\r\n", Encoding.UTF8)
    Global.Tip = path
    return path

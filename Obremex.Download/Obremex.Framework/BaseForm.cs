/*
 * Base dialog class that builds simple forms in code. c finds a control by name anywhere in the
 * control tree. AddRow lazily creates one two-column TableLayoutPanel named "tableFields" and
 * appends label/control pairs to it. AddOkCancel adds a bottom button bar whose OK button closes
 * the dialog only when the supplied callback returns true. call_python and call_cs load a script
 * from the Script folder under the startup path and return null when the file is absent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obremex.Download.Engine;

namespace Obremex.Framework.UI.WinForm
{
    /// <summary>
    /// 窗体基类: 按名称找控件，调用 Script 目录下的 Python 和 C# 脚本
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// 任意层级中名为name的子控件
        /// </summary>
        public Control c(string name)
        {
            // The search is recursive; with several matches the first one found is returned, and
            // null when there is none.
            return Controls.Find(name, true).FirstOrDefault();
        }

        private static string script_path(string module, string extension)
        {
            return Path.Combine(Path.Combine(Application.StartupPath, "Script"), module + extension);
        }

        /// <summary>
        /// 运行 Script\{module}.py 中的函数method；文件不存在时返回null
        /// </summary>
        public object call_python(string module, string method, params object[] args)
        {
            PythonScript script = PythonScript.FromFile(script_path(module, ".py"));
            // A null from FromFile short-circuits to null without calling method.
            return script == null ? null : script.Call(method, args);
        }

        /// <summary>
        /// 编译 Script\{module}.cs 并调用其中的公共静态方法method
        /// </summary>
        public object call_cs(string module, string method, object[] args)
        {
            string path = script_path(module, ".cs");
            // The source is read again and passed to a new CSharpScript on every call.
            return File.Exists(path) ? new CSharpScript().Call(File.ReadAllText(path), method, args) : null;
        }

        /// <summary>
        /// 对话框的一行: 标签和输入控件
        /// </summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            // The table is reused on later calls, so rows accumulate in call order, with the label
            // in column 0 and the control in column 1.
            TableLayoutPanel table = c("tableFields") as TableLayoutPanel;
            if (table == null)
            {
                table = new TableLayoutPanel { Name = "tableFields", Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };
                table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                Controls.Add(table);
                // BringToFront puts the table at the top of the z-order, which WinForms docks
                // last, so the Fill table takes only the space left by edge-docked controls such
                // as the button bar.
                table.BringToFront();
            }
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// 确定和取消按钮；onOk返回true时以OK关闭
        /// </summary>
        protected Button AddOkCancel(Func<bool> onOk, string okText = "确定")
        {
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "取消", Name = "btnCancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = okText, Name = "btnOK" };
            ok.Click += (s, e) =>
            {
                // If onOk returns false the dialog stays open; setting DialogResult on a modal
                // form is what closes it.
                if (onOk())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            panel.Controls.Add(cancel);
            panel.Controls.Add(ok);
            Controls.Add(panel);
            // Enter triggers OK, which still goes through onOk. Escape triggers Cancel, which
            // closes the form through its DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
            return ok;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Download;
using Obremex.Download.Core;

namespace Backend.Tests
{
    /// <summary>
    /// Drives the main window on an STA thread; each dialog it opens is handed to an answer.
    /// </summary>
    public static class Ui
    {
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();

        /// <summary>
        /// One UI thread for all tests: Mono's WinForms keeps its synchronization context on the first.
        /// </summary>
        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void OnUiThread(Action action)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            queue.Add(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });
            done.WaitOne();
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        public static void WithWindow(Action<MultiTaskForm> body, Action<Form> answer = null)
        {
            OnUiThread(() =>
            {
                GatherManager.Instance.ClearSite();
                MultiTaskForm form = new MultiTaskForm();
                HashSet<Form> answered = new HashSet<Form>();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f != form && f.Visible && answered.Add(f))
                        {
                            (answer ?? Yes)(f);
                        }
                    }
                };
                timer.Start();
                try
                {
                    form.Show();
                    body(form);
                }
                finally
                {
                    if (!form.IsDisposed)
                        form.Close();
                    timer.Stop();
                }
            });
        }

        /// <summary>
        /// Calls one of the window's own handlers, as its control would.
        /// </summary>
        public static object Call(MultiTaskForm form, string method, params object[] args)
        {
            return typeof(MultiTaskForm).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, args);
        }

        public static T Find<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The text of a message box (Mono keeps it in a field of its form).
        /// </summary>
        public static string MessageText(Form f)
        {
            var field = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return field == null ? "" : (string)field.GetValue(f);
        }

        public static void Yes(Form f)
        {
            f.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Clicks after the answering tick has returned, so that a message box the click opens is answered too.
        /// </summary>
        public static void Click(Form f, string button, Action after = null)
        {
            f.BeginInvoke((Action)(() =>
            {
                Find<Button>(f, button).PerformClick();
                if (after != null)
                    after();
            }));
        }

        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException();
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Starts a run with the Begin button and waits for the window to show its end.
        /// </summary>
        public static void Run(MultiTaskForm form)
        {
            Control begin = form.c("btnBegin");
            ((Button)begin).PerformClick();
            WaitFor(() => begin.Tag == null && GatherManager.Instance.Status == GatherStatus.None);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Global.config.setValue("ResourceSaveFolder", folder, false);
            return folder;
        }
    }

    /// <summary>
    /// Test pages: /gallery (3 albums of 2 images), /big (7 albums, a name that a file name cannot hold), /links (2 links), /mixed (one album: a file, a missing one, a file), /img/N.png; anything else is 404.
    /// </summary>
    public static class Pages
    {
        public static string Album(int n, params string[] images)
        {
            return "<div class=\"album\"><h2>Album " + n + "</h2>" + string.Concat(images.Select(i => "<img src=\"" + i + "\">")) + "</div>\n";
        }

        public static string Html(string title, string body)
        {
            return "<html><head><title>" + title + "</title></head><body>" + body + "<div><p>text</p></div></body></html>";
        }

        public static void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path == "/gallery")
                LocalServer.Write(ctx, Html("Gallery", Album(1, "img/1.png", "/img/2.png") + Album(2, "img/3.png", "img/4.png") + Album(3, "img/5.png", "img/6.png")));
            else if (path == "/big")
                LocalServer.Write(ctx, Html("News/Pics: 1", string.Concat(Enumerable.Range(1, 7).Select(i => Album(i, "img/" + i + ".png")))));
            else if (path == "/mixed")
                LocalServer.Write(ctx, Html("Mixed", Album(1, "img/1.png", "missing.png", "img/2.png")));
            else if (path == "/links")
                LocalServer.Write(ctx, Html("Links", "<a href=\"http://a.example/1\">First</a> <a class=\"x\" href=\"/b\">Second</a>"));
            else if (path.StartsWith("/img/"))
                LocalServer.Write(ctx, Encoding.ASCII.GetBytes("PNG" + path));
            else
                ctx.Response.StatusCode = 404;
        }
    }
}

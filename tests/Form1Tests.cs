using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace SdCopyQueue.Tests;

/// <summary>
/// Drives the real Form1 under a display (Xvfb on Linux). One class, so the tests run one at a time.
/// </summary>
public sealed class Form1Tests : IDisposable
{
    private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    private const string Done = "完了（同名はスキップ）";
    private readonly string root = Path.Combine(Path.GetTempPath(), "scq-" + Guid.NewGuid().ToString("N"));

    public Form1Tests()
    {
        Directory.CreateDirectory(root);
    }

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    [Fact]
    public void DroppedFolderAndFileAreCopiedAndExistingNamesSkipped()
    {
        string folder = Path.Combine(root, "src/album");
        Write("src/album/a.jpg", "aaa");
        Write("src/album/sub/b.jpg", "bbb");
        Directory.CreateDirectory(Path.Combine(root, "src/album/empty"));
        string single = Write("src/single.txt", "single");
        string target = Path.Combine(root, "sd");
        string kept = Write("sd/album/sub/b.jpg", "keep");
        // Whole seconds: Mono sets file times to the microsecond.
        File.SetLastWriteTimeUtc(Path.Combine(folder, "a.jpg"), new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc));
        File.SetLastWriteTimeUtc(single, new DateTime(2021, 1, 2, 3, 4, 5, DateTimeKind.Utc));

        WithForm(form =>
        {
            form.Show();
            Field<TextBox>(form, "target").Text = target;
            Drop(form, folder, single);
            ListView jobs = Field<ListView>(form, "jobs");
            Until(() => jobs.Items.Cast<ListViewItem>().All(row => State(row) == Done));
        });

        Assert.Equal("aaa", File.ReadAllText(Path.Combine(target, "album/a.jpg")));
        Assert.Equal(File.GetLastWriteTimeUtc(Path.Combine(folder, "a.jpg")), File.GetLastWriteTimeUtc(Path.Combine(target, "album/a.jpg")));
        Assert.Equal("single", File.ReadAllText(Path.Combine(target, "single.txt")));
        Assert.Equal(File.GetLastWriteTimeUtc(single), File.GetLastWriteTimeUtc(Path.Combine(target, "single.txt")));
        Assert.True(Directory.Exists(Path.Combine(target, "album/empty")));
        Assert.Equal("keep", File.ReadAllText(kept));
        Assert.Empty(Directory.GetFiles(target, "*.partial", SearchOption.AllDirectories));
    }

    [Fact]
    public void FailedRowCanBeRetriedOnceFixed()
    {
        string folder = Path.GetDirectoryName(Write("src/album/a.jpg", "aaa"))!;
        string link = Path.Combine(folder, "link");
        Process.Start("ln", $"-s \"{Path.Combine(folder, "a.jpg")}\" \"{link}\"")!.WaitForExit();

        WithForm(form =>
        {
            form.Show();
            Field<TextBox>(form, "target").Text = Path.Combine(root, "sd");
            Drop(form, folder);
            ListViewItem row = Field<ListView>(form, "jobs").Items[0];
            Until(() => State(row) == "エラーあり（1 件）");
            Assert.Contains(link, row.ToolTipText);
            Button retry = Field<Button>(form, "retryButton");
            Assert.False(retry.Enabled);

            row.Selected = true;
            Pump();
            Assert.True(retry.Enabled);

            File.Delete(link);
            retry.PerformClick();
            Until(() => State(row) == Done);
        });
    }

    [Fact]
    public void CancelAllStopsWaitingJobsAndLaterDrops()
    {
        string single = Write("src/single.txt", "single");
        WithForm(form =>
        {
            Field<TextBox>(form, "target").Text = Path.Combine(root, "sd");
            Drop(form, single);
            Call(form, "Cancel_Click", EventArgs.Empty);
            form.Show();
            ListView jobs = Field<ListView>(form, "jobs");
            Until(() => State(jobs.Items[0]) == "未実行（停止）");

            Drop(form, Write("src/later.txt", "later"));
            Assert.Single(jobs.Items);
            Assert.False(Field<Button>(form, "retryButton").Enabled);
        });
        Assert.False(File.Exists(Path.Combine(root, "sd/single.txt")));
    }

    [Fact]
    public void CloseWaitsForTheWorker()
    {
        Form1 form = new();
        form.Show();
        Pump();
        form.Close();
        Assert.False(form.IsDisposed);
        Assert.True(form.Visible);
        Until(() => form.IsDisposed);
    }

    [Fact]
    public void AboutShowsNameCopyrightVersionAndOkCloses()
    {
        string[] texts = Array.Empty<string>();
        bool closedByOk = false;
        Form? about = null;
        WithForm(form =>
        {
            form.Show();
            using IDisposable onAbout = OnDialog(dialog =>
            {
                about = dialog;
                texts = dialog.Controls.OfType<Label>().Select(label => label.Text).ToArray();
                dialog.Controls.OfType<Button>().Single().PerformClick();
                closedByOk = !dialog.Visible;
                if (!closedByOk) dialog.Close();
            });
            Field<Button>(form, "aboutButton").PerformClick();
            Assert.True(about!.IsDisposed);
        });

        Assert.Contains(texts, text => text.Contains("SD Copy Queue"));
        Assert.Contains(texts, text => text.Contains("(C) 2026"));
        Assert.Contains(texts, text => text.Contains("Ver. 0.0.3"));
        Assert.True(closedByOk);
    }

    [Fact]
    public void InsideComparesWholePathSegments()
    {
        Func<string, string, bool> inside = (path, parent) => (bool)typeof(Form1).GetMethod("Inside", Members)!.Invoke(null, new object[] { path, parent })!;
        string a = Path.Combine(root, "a");
        Assert.True(inside(a, a + Path.DirectorySeparatorChar));
        Assert.True(inside(Path.Combine(a, "b"), a));
        Assert.False(inside(Path.Combine(root, "ab"), a));
    }

    [Fact]
    public void DropsAreRefusedWithoutTargetOrIntoTheSourceItself()
    {
        string folder = Path.GetDirectoryName(Write("src/album/a.jpg", "aaa"))!;
        WithForm(form =>
        {
            form.Show();
            TextBox target = Field<TextBox>(form, "target");
            ListView jobs = Field<ListView>(form, "jobs");
            Assert.Equal(DragDropEffects.None, DragEnter(form, new DataObject(DataFormats.FileDrop, new[] { folder })));
            int refusals = 0;
            using (OnDialog(dialog => { refusals++; dialog.Close(); }))
            {
                Drop(form, folder);
                Assert.Equal(0, refusals);
                target.Text = Path.Combine(folder, "sd");
                Drop(form, folder);
                target.Text = Path.GetDirectoryName(folder)!;
                Drop(form, folder);
            }

            Assert.Equal(2, refusals);
            Assert.Empty(jobs.Items);

            Assert.Equal(DragDropEffects.Copy, DragEnter(form, new DataObject(DataFormats.FileDrop, new[] { folder })));
            Assert.Equal(DragDropEffects.None, DragEnter(form, new DataObject(DataFormats.Text, "text")));
            Field<Button>(form, "cancel").PerformClick();
            Assert.Equal(DragDropEffects.None, DragEnter(form, new DataObject(DataFormats.FileDrop, new[] { folder })));
        });
    }

    private string Write(string relative, string content)
    {
        string path = Path.Combine(root, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
        return path;
    }

    /// <summary>
    /// Runs the body on a new form, then closes it the program's own way.
    /// </summary>
    private static void WithForm(Action<Form1> body)
    {
        Form1 form = new();
        try
        {
            body(form);
        }
        finally
        {
            if (!form.Visible) form.Show();
            form.Close();
            Until(() => form.IsDisposed);
        }
    }

    /// <summary>
    /// Acts on each modal box while the result lives, so none is left open.
    /// </summary>
    private static IDisposable OnDialog(Action<Form> act)
    {
        System.Windows.Forms.Timer timer = new() { Interval = 50 };
        timer.Tick += (_, _) =>
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Modal && form.Visible).ToArray()) act(dialog);
        };
        timer.Start();
        return timer;
    }

    private static void Drop(Form1 form, params string[] paths)
    {
        Call(form, "Jobs_DragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
    }

    private static DragDropEffects DragEnter(Form1 form, DataObject data)
    {
        DragEventArgs e = new(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
        Call(form, "Jobs_DragEnter", e);
        return e.Effect;
    }

    private static void Call(Form1 form, string handler, EventArgs e)
    {
        typeof(Form1).GetMethod(handler, Members)!.Invoke(form, new object?[] { null, e });
    }

    private static T Field<T>(Form1 form, string name)
    {
        return (T)typeof(Form1).GetField(name, Members)!.GetValue(form)!;
    }

    private static string State(ListViewItem row) => row.SubItems[1].Text;

    private static void Pump()
    {
        for (int i = 0; i < 5; i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    private static void Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), "timed out waiting for the form");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }
}

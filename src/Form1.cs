/*
 * Copies files and folders dropped onto the list into a chosen target folder, one job at a time,
 * on a single background thread, skipping destination files that already exist. The UI thread
 * builds a Job per dropped path and adds it to a blocking queue; the worker takes jobs in order,
 * copies each tree and posts state changes back through BeginInvoke. A 200 ms timer reads the
 * shared byte counters and file name to refresh the progress bar and status. Stopping sets halt
 * and cancels one token shared by the queue wait and every copy loop; the worker then marks
 * leftover jobs canceled before the form may close.
 */
using System.Collections.Concurrent;

namespace SdCopyQueue;

public partial class Form1 : Form
{
    /// <summary>
    /// A row is Waiting when enqueued, Copying once the worker takes it, then Completed, Failed or
    /// Canceled; only Failed rows can be retried.
    /// </summary>
    private enum JobState
    {
        Waiting,
        Copying,
        Completed,
        Failed,
        Canceled
    }

    /// <summary>
    /// Links a source path and its computed destination to the list row that shows them; the row's
    /// Tag points back here so selection handlers can find the job. State is only written on the UI
    /// thread.
    /// </summary>
    private sealed class Job
    {
        public Job(string source, string destination, ListViewItem row)
        {
            Source = source;
            Destination = destination;
            Row = row;
        }

        public string Source { get; }
        public string Destination { get; }
        public ListViewItem Row { get; }
        public JobState State { get; set; }
    }

    /// <summary>
    /// Filled by CopyTree for one job: each failing entry increments Errors and overwrites
    /// LastError, so only the most recent message reaches the row's tooltip.
    /// </summary>
    private sealed class CopyResult
    {
        public int Errors;
        public string LastError = "";
    }

    /// <summary>
    /// The UI thread adds jobs here and the single worker consumes them in order.
    /// </summary>
    private readonly BlockingCollection<Job> queue = new();
    /// <summary>
    /// One token serves both the worker's wait on the queue and every copy check; nothing in this
    /// class creates a new one, so after a stop no further jobs run.
    /// </summary>
    private readonly CancellationTokenSource stopping = new();
    private Thread? worker;
    /// <summary>
    /// halt blocks new drops and retries after a stop; exited is set once the worker has finished;
    /// closeRequested makes that finish close the form.
    /// </summary>
    private bool halt;
    private bool exited;
    private bool closeRequested;
    /// <summary>
    /// Written by the worker and read by the timer, so they are accessed through Volatile and
    /// Interlocked; they describe the current file, not the whole job.
    /// </summary>
    private string currentFile = "";
    private long copied, total;
    /// <summary>
    /// Jobs enqueued but not yet finished; changed only on the UI thread, in Enqueue and in
    /// Finish's posted callback.
    /// </summary>
    private int outstanding;

    public Form1()
    {
        InitializeComponent();
    }

    private void aboutButton_Click(object sender, EventArgs e)
    {
        using Form2 dialog = new Form2();
        dialog.ShowDialog();
    }

    private void Choose_Click(object? sender, EventArgs e)
    {
        using FolderBrowserDialog dialog = new()
        {
            Description = "SDカードのルートまたはコピー先フォルダを選択"
        };
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            // The full path keeps later Inside checks and Path.Combine working on an absolute
            // path.
            target.Text = Path.GetFullPath(dialog.SelectedPath);
        }
    }

    private void Jobs_DragEnter(object? sender, DragEventArgs e)
    {
        e.Effect = !halt && target.Text.Length > 0 && (e.Data?.GetDataPresent(DataFormats.FileDrop) ?? false)
            ? DragDropEffects.Copy
            : DragDropEffects.None;
    }

    private void Jobs_DragDrop(object? sender, DragEventArgs e)
    {
        // The checks from DragEnter are repeated because a stop or an empty target can occur
        // before the drop itself.
        if (halt || target.Text.Length == 0 || e.Data?.GetData(DataFormats.FileDrop) is not string[] paths)
        {
            return;
        }

        foreach (string sourcePath in paths)
        {
            // Each path is handled on its own, so one rejected entry shows a message and the
            // remaining ones are still added.
            try
            {
                // Trimming the trailing separator lets GetFileName return a folder's name, e.g.
                // "D:\Photos\" gives "Photos"; a drive root such as "E:\" gives an empty leaf and
                // is rejected below.
                string source = Path.TrimEndingDirectorySeparator(Path.GetFullPath(sourcePath));
                string leaf = Path.GetFileName(source);
                if (leaf.Length == 0)
                {
                    throw new IOException("ドライブ全体は追加できません。");
                }

                string destination = Path.Combine(target.Text, leaf);
                // Refuses a copy into the source itself or beneath it: source C:\A with target
                // C:\A\B makes Inside(C:\A\B, C:\A) true, which would make the recursion copy into
                // its own tree.
                if (Inside(target.Text, source) || Inside(destination, source))
                {
                    throw new IOException("コピー元自身やその配下へはコピーできません。");
                }

                ListViewItem row = new(new[] { source, "待機", destination });
                Job job = new(source, destination, row);
                row.Tag = job;
                jobs.Items.Add(row);
                Enqueue(job);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "追加できません");
            }
        }
    }

    private void Enqueue(Job job)
    {
        // Resetting state, text and tooltip lets a retried Failed row look freshly queued.
        job.State = JobState.Waiting;
        job.Row.SubItems[1].Text = "待機";
        job.Row.ToolTipText = "";
        outstanding++;
        // The target cannot change while jobs are pending; Timer_Tick enables the button again
        // once outstanding returns to zero.
        choose.Enabled = false;
        queue.Add(job);
        UpdateRetryAvailability();
    }

    private void RetrySelected_Click(object? sender, EventArgs e)
    {
        if (halt || closeRequested)
        {
            return;
        }

        // Only Failed rows are queued again, and Enqueue sets them to Waiting, so a second click
        // cannot add the same job twice.
        foreach (Job job in jobs.SelectedItems.Cast<ListViewItem>()
                     .Select(row => row.Tag)
                     .OfType<Job>()
                     .Where(job => job.State == JobState.Failed)
                     .ToArray())
        {
            Enqueue(job);
        }
    }

    private void UpdateRetryAvailability()
    {
        bool canRetry = !halt && !closeRequested && jobs.SelectedItems.Cast<ListViewItem>().Any(
            row => row.Tag is Job job && job.State == JobState.Failed);
        retryButton.Enabled = canRetry;
        retryMenuItem.Enabled = canRetry;
    }

    private void Jobs_SelectedIndexChanged(object? sender, EventArgs e)
    {
        UpdateRetryAvailability();
    }

    /// <summary>
    /// Recomputed on opening so the menu item matches the selection at the moment of the
    /// right-click.
    /// </summary>
    private void RetryMenu_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        UpdateRetryAvailability();
    }

    private void Jobs_MouseDown(object? sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right)
        {
            return;
        }

        // Right-clicking an unselected row makes it the only selection, so the context menu acts
        // on the row under the cursor; right-clicking inside the current selection keeps it.
        ListViewItem? row = jobs.GetItemAt(e.X, e.Y);
        if (row != null && !row.Selected)
        {
            foreach (ListViewItem selected in jobs.SelectedItems.Cast<ListViewItem>().ToArray())
            {
                selected.Selected = false;
            }

            row.Selected = true;
        }
    }

    private void Form1_Shown(object? sender, EventArgs e)
    {
        // Started on Shown, after the window handle exists, because the worker reports back
        // through BeginInvoke; as a background thread it does not keep the process alive.
        worker = new Thread(Run) { IsBackground = true, Name = "Single copy worker" };
        worker.Start();
        timer.Start();
    }

    private void Timer_Tick(object? sender, EventArgs e)
    {
        long totalNow = Interlocked.Read(ref total);
        long copiedNow = Interlocked.Read(ref copied);
        // Percentage of the current file, e.g. 30 MB of 120 MB gives 25; Clamp keeps the value in
        // the bar's 0–100 range.
        progress.Value = totalNow > 0 ? (int)Math.Clamp(copiedNow * 100.0 / totalNow, 0, 100) : 0;
        // After a stop the status keeps the message set by Stop.
        if (!halt)
        {
            int failedRows = jobs.Items.Cast<ListViewItem>().Count(row => row.Tag is Job job && job.State == JobState.Failed);
            status.Text = outstanding == 0
                ? $"処理待機中　エラーのある行: {failedRows} 件（選択してリトライできます）"
                : $"残り {outstanding} 件　{Volatile.Read(ref currentFile)}　{copiedNow / 1048576.0:F1} / {totalNow / 1048576.0:F1} MB";
        }

        choose.Enabled = outstanding == 0 && !halt;
    }

    private void Cancel_Click(object? sender, EventArgs e)
    {
        Stop("中止要求済み。現在のI/Oが戻るまで待機します。再開はアプリを起動し直してください。");
    }

    private void Stop(string message)
    {
        // halt is set before canceling so drops and retries are refused from now on; the cancel
        // wakes the worker from its queue wait or stops a copy at its next check.
        halt = true;
        stopping.Cancel();
        choose.Enabled = false;
        cancel.Enabled = false;
        UpdateRetryAvailability();
        status.Text = message;
    }

    private void Form1_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // While the worker is alive the first close is canceled; the worker's final callback sets
        // exited and calls Close again, which then goes through. Without a worker the form closes
        // at once.
        if (!exited && worker != null)
        {
            e.Cancel = true;
            closeRequested = true;
            Stop("終了処理中。現在のI/Oが戻るまで待機します。SDカードを抜かないでください。");
        }
    }

    private void Form1_FormClosed(object? sender, FormClosedEventArgs e)
    {
        queue.Dispose();
        stopping.Dispose();
    }

    private static bool Inside(string path, string parent)
    {
        path = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
        parent = Path.TrimEndingDirectorySeparator(Path.GetFullPath(parent));
        // Case-insensitive as Windows paths are; appending the separator keeps C:\Photos2 from
        // counting as inside C:\Photos.
        return path.Equals(parent, StringComparison.OrdinalIgnoreCase)
            || path.StartsWith(parent + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }

    private void UI(Action action)
    {
        // Posts without waiting, so the worker never blocks on the UI thread.
        BeginInvoke(action);
    }

    private void Finish(Job job, JobState state, string text, string detail = "")
    {
        UI(() =>
        {
            job.State = state;
            job.Row.SubItems[1].Text = text;
            job.Row.ToolTipText = detail.Length > 1800 ? detail[..1800] : detail;
            // Matches the increment in Enqueue and runs on the same thread.
            outstanding--;
            UpdateRetryAvailability();
        });
    }

    private void Run()
    {
        try
        {
            // Blocks until a job arrives; a cancel during the wait throws and is caught by the
            // outer handler.
            foreach (Job job in queue.GetConsumingEnumerable(stopping.Token))
            {
                // Cleared so the timer does not show the previous job's bytes before CopyFile sets
                // new ones.
                Interlocked.Exchange(ref copied, 0);
                Interlocked.Exchange(ref total, 0);
                Volatile.Write(ref currentFile, Path.GetFileName(job.Source));
                UI(() =>
                {
                    job.State = JobState.Copying;
                    job.Row.SubItems[1].Text = "コピー中";
                    UpdateRetryAvailability();
                });
                try
                {
                    CopyResult result = new();
                    CopyTree(job.Source, job.Destination, result);
                    // Cancellation is not caught by CopyTree's handler; this re-check marks a job
                    // stopped after its last check as canceled rather than completed.
                    stopping.Token.ThrowIfCancellationRequested();
                    // Failing entries make the job Failed, but the rest of its tree has still been
                    // copied.
                    if (result.Errors > 0) Finish(job, JobState.Failed, $"エラーあり（{result.Errors} 件）", result.LastError);
                    else Finish(job, JobState.Completed, "完了（同名はスキップ）");
                }
                catch (OperationCanceledException) when (stopping.IsCancellationRequested)
                {
                    Finish(job, JobState.Canceled, "中止");
                    break;
                }
                catch (Exception ex)
                {
                    // Any other exception fails only this job and the loop moves on.
                    Finish(job, JobState.Failed, "失敗", ex.Message);
                }
            }
        }
        catch (OperationCanceledException) when (stopping.IsCancellationRequested)
        {
        }
        finally
        {
            while (queue.TryTake(out Job? pending)) Finish(pending, JobState.Canceled, "未実行（停止）");
            // Posted after the drain's Finish calls, so every leftover row is marked before exited
            // is set and a pending close is re-issued.
            UI(() =>
            {
                exited = true;
                if (closeRequested) Close();
            });
        }
    }

    private void CopyTree(string source, string destination, CopyResult result)
    {
        // Checked for every entry, so a stop interrupts large trees between files.
        stopping.Token.ThrowIfCancellationRequested();
        try
        {
            FileAttributes attributes = File.GetAttributes(source);
            // Links and junctions are refused rather than followed and count as one error.
            if ((attributes & FileAttributes.ReparsePoint) != 0)
            {
                throw new IOException("リンク／ジャンクションは対象外です: " + source);
            }
            if ((attributes & FileAttributes.Directory) != 0)
            {
                // Created even when empty, so empty folders are reproduced.
                Directory.CreateDirectory(destination);
                foreach (string entry in Directory.EnumerateFileSystemEntries(source))
                {
                    CopyTree(entry, Path.Combine(destination, Path.GetFileName(entry)), result);
                }
            }
            else
            {
                CopyFile(source, destination);
            }
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // The walk goes on with sibling entries; a directory that cannot be listed counts as
            // one error.
            result.Errors++;
            result.LastError = $"{source} → {destination}\n{ex.Message}";
        }
    }

    private void CopyFile(string source, string destination)
    {
        // An existing destination is skipped without comparing content, which is the skipping
        // named in the completion text.
        if (File.Exists(destination)) return;
        Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
        // Data goes to a unique temporary name that is renamed at the end, so an interrupted copy
        // never leaves a partial file under the real name, where the existence check would skip it
        // later.
        string temp = destination + "." + Guid.NewGuid().ToString("N") + ".partial";
        Volatile.Write(ref currentFile, Path.GetFileName(source));
        Interlocked.Exchange(ref copied, 0);
        Interlocked.Exchange(ref total, 0);
        try
        {
            using (FileStream input = new(source, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, FileOptions.SequentialScan))
            using (FileStream output = new(temp, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1024 * 1024, FileOptions.SequentialScan))
            {
                Interlocked.Exchange(ref total, input.Length);
                byte[] buffer = new byte[1024 * 1024];
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    stopping.Token.ThrowIfCancellationRequested();
                    output.Write(buffer, 0, read);
                    Interlocked.Add(ref copied, read);
                }
                stopping.Token.ThrowIfCancellationRequested();
                // Flush(true) pushes the data to the device before the rename makes the file
                // visible.
                output.Flush(true);
            }
            File.SetLastWriteTimeUtc(temp, File.GetLastWriteTimeUtc(source));
            // Throws an IOException if the destination appeared meanwhile; CopyTree counts it as
            // an error.
            File.Move(temp, destination);
        }
        finally
        {
            // The temporary file remains only if the move did not happen; delete errors are
            // ignored so they do not replace the original exception.
            try { if (File.Exists(temp)) File.Delete(temp); }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { }
        }
    }

    private void aboutButton_Click_1(object sender, EventArgs e)
    {
        using Form2 dialog = new Form2();
        dialog.ShowDialog();
    }
}

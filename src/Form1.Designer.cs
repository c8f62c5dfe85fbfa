namespace SdCopyQueue;

partial class Form1
{
    private System.ComponentModel.IContainer components = null!;
    private TextBox target = null!;
    private Button choose = null!;
    private Button cancel = null!;
    private Button retryButton = null!;
    private ContextMenuStrip retryMenu = null!;
    private ToolStripMenuItem retryMenuItem = null!;
    private Label status = null!;
    private ProgressBar progress = null!;
    private ListView jobs = null!;
    private ColumnHeader sourceColumn = null!;
    private ColumnHeader stateColumn = null!;
    private ColumnHeader destinationColumn = null!;
    private Panel topPanel = null!;
    private Panel bottomPanel = null!;
    private System.Windows.Forms.Timer timer = null!;
    private Button aboutButton = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        target = new TextBox();
        choose = new Button();
        cancel = new Button();
        retryButton = new Button();
        retryMenu = new ContextMenuStrip(components);
        retryMenuItem = new ToolStripMenuItem();
        status = new Label();
        progress = new ProgressBar();
        jobs = new ListView();
        sourceColumn = new ColumnHeader();
        stateColumn = new ColumnHeader();
        destinationColumn = new ColumnHeader();
        topPanel = new Panel();
        aboutButton = new Button();
        bottomPanel = new Panel();
        timer = new System.Windows.Forms.Timer(components);
        retryMenu.SuspendLayout();
        topPanel.SuspendLayout();
        bottomPanel.SuspendLayout();
        SuspendLayout();
        // 
        // target
        // 
        target.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        target.Location = new Point(128, 12);
        target.Name = "target";
        target.ReadOnly = true;
        target.Size = new Size(514, 23);
        target.TabIndex = 1;
        // 
        // choose
        // 
        choose.Location = new Point(12, 10);
        choose.Name = "choose";
        choose.Size = new Size(109, 27);
        choose.TabIndex = 0;
        choose.Text = "コピー先を選択";
        choose.UseVisualStyleBackColor = true;
        choose.Click += Choose_Click;
        // 
        // cancel
        // 
        cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cancel.Location = new Point(776, 10);
        cancel.Name = "cancel";
        cancel.Size = new Size(89, 27);
        cancel.TabIndex = 3;
        cancel.Text = "すべて中止";
        cancel.UseVisualStyleBackColor = true;
        cancel.Click += Cancel_Click;
        // 
        // retryButton
        // 
        retryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        retryButton.Enabled = false;
        retryButton.Location = new Point(651, 10);
        retryButton.Name = "retryButton";
        retryButton.Size = new Size(119, 27);
        retryButton.TabIndex = 2;
        retryButton.Text = "選択行をリトライ";
        retryButton.UseVisualStyleBackColor = true;
        retryButton.Click += RetrySelected_Click;
        // 
        // retryMenu
        // 
        retryMenu.Items.AddRange(new ToolStripItem[] { retryMenuItem });
        retryMenu.Name = "retryMenu";
        retryMenu.Size = new Size(195, 26);
        retryMenu.Opening += RetryMenu_Opening;
        // 
        // retryMenuItem
        // 
        retryMenuItem.Enabled = false;
        retryMenuItem.Name = "retryMenuItem";
        retryMenuItem.Size = new Size(194, 22);
        retryMenuItem.Text = "選択したエラー行をリトライ";
        retryMenuItem.Click += RetrySelected_Click;
        // 
        // status
        // 
        status.Dock = DockStyle.Fill;
        status.Location = new Point(8, 8);
        status.Name = "status";
        status.Size = new Size(948, 44);
        status.TabIndex = 0;
        status.Text = "コピー先を選択し、下の一覧へファイルやフォルダをドロップしてください。";
        // 
        // progress
        // 
        progress.Dock = DockStyle.Bottom;
        progress.Location = new Point(0, 457);
        progress.Name = "progress";
        progress.Size = new Size(964, 24);
        progress.TabIndex = 2;
        // 
        // jobs
        // 
        jobs.AllowDrop = true;
        jobs.Columns.AddRange(new ColumnHeader[] { sourceColumn, stateColumn, destinationColumn });
        jobs.ContextMenuStrip = retryMenu;
        jobs.Dock = DockStyle.Fill;
        jobs.FullRowSelect = true;
        jobs.Location = new Point(0, 48);
        jobs.Name = "jobs";
        jobs.ShowItemToolTips = true;
        jobs.Size = new Size(964, 409);
        jobs.TabIndex = 1;
        jobs.UseCompatibleStateImageBehavior = false;
        jobs.View = View.Details;
        jobs.SelectedIndexChanged += Jobs_SelectedIndexChanged;
        jobs.DragDrop += Jobs_DragDrop;
        jobs.DragEnter += Jobs_DragEnter;
        jobs.MouseDown += Jobs_MouseDown;
        // 
        // sourceColumn
        // 
        sourceColumn.Text = "コピー元（フォルダは中身もコピー）";
        sourceColumn.Width = 470;
        // 
        // stateColumn
        // 
        stateColumn.Text = "状態";
        stateColumn.Width = 170;
        // 
        // destinationColumn
        // 
        destinationColumn.Text = "コピー先";
        destinationColumn.Width = 280;
        // 
        // topPanel
        // 
        topPanel.Controls.Add(aboutButton);
        topPanel.Controls.Add(choose);
        topPanel.Controls.Add(target);
        topPanel.Controls.Add(cancel);
        topPanel.Controls.Add(retryButton);
        topPanel.Dock = DockStyle.Top;
        topPanel.Location = new Point(0, 0);
        topPanel.Name = "topPanel";
        topPanel.Size = new Size(964, 48);
        topPanel.TabIndex = 0;
        // 
        // aboutButton
        // 
        aboutButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        aboutButton.Location = new Point(871, 12);
        aboutButton.Name = "aboutButton";
        aboutButton.Size = new Size(81, 25);
        aboutButton.TabIndex = 4;
        aboutButton.Text = "About";
        aboutButton.UseVisualStyleBackColor = true;
        aboutButton.Click += aboutButton_Click_1;
        // 
        // bottomPanel
        // 
        bottomPanel.Controls.Add(status);
        bottomPanel.Dock = DockStyle.Bottom;
        bottomPanel.Location = new Point(0, 481);
        bottomPanel.Name = "bottomPanel";
        bottomPanel.Padding = new Padding(8);
        bottomPanel.Size = new Size(964, 60);
        bottomPanel.TabIndex = 3;
        // 
        // timer
        // 
        timer.Interval = 200;
        timer.Tick += Timer_Tick;
        // 
        // Form1
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(964, 541);
        Controls.Add(jobs);
        Controls.Add(progress);
        Controls.Add(bottomPanel);
        Controls.Add(topPanel);
        MinimumSize = new Size(820, 400);
        Name = "Form1";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "SD Copy Queue — 順次コピー";
        FormClosing += Form1_FormClosing;
        FormClosed += Form1_FormClosed;
        Shown += Form1_Shown;
        retryMenu.ResumeLayout(false);
        topPanel.ResumeLayout(false);
        topPanel.PerformLayout();
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}

namespace SdCopyQueue;

partial class Form2
{
    private System.ComponentModel.IContainer components = null!;
    private Label nameLabel = null!;
    private Label copyrightLabel = null!;
    private Label versionLabel = null!;
    private Button okButton = null!;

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
        nameLabel = new Label();
        copyrightLabel = new Label();
        versionLabel = new Label();
        okButton = new Button();
        SuspendLayout();
        // 
        // nameLabel
        // 
        nameLabel.AutoSize = true;
        nameLabel.Font = new Font("Yu Gothic UI", 12F);
        nameLabel.Location = new Point(53, 9);
        nameLabel.Name = "nameLabel";
        nameLabel.Size = new Size(52, 21);
        nameLabel.TabIndex = 0;
        nameLabel.Text = "label1";
        // 
        // copyrightLabel
        // 
        copyrightLabel.AutoSize = true;
        copyrightLabel.Location = new Point(57, 39);
        copyrightLabel.Name = "copyrightLabel";
        copyrightLabel.Size = new Size(38, 15);
        copyrightLabel.TabIndex = 1;
        copyrightLabel.Text = "label2";
        // 
        // versionLabel
        // 
        versionLabel.AutoSize = true;
        versionLabel.Location = new Point(65, 56);
        versionLabel.Name = "versionLabel";
        versionLabel.Size = new Size(38, 15);
        versionLabel.TabIndex = 2;
        versionLabel.Text = "label3";
        // 
        // okButton
        // 
        okButton.Location = new Point(71, 81);
        okButton.Name = "okButton";
        okButton.Size = new Size(75, 23);
        okButton.TabIndex = 3;
        okButton.Text = "O K";
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += okButton_Click_1;
        // 
        // Form2
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(231, 116);
        Controls.Add(okButton);
        Controls.Add(versionLabel);
        Controls.Add(copyrightLabel);
        Controls.Add(nameLabel);
        Name = "Form2";
        Text = "SCQ";
        ResumeLayout(false);
        PerformLayout();
    }
}

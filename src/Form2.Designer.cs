namespace SdCopyQueue;

partial class Form2
{
    private System.ComponentModel.IContainer components = null!;
    private Label label1 = null!;
    private Label label2 = null!;
    private Label label3 = null!;
    private Button button1 = null!;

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
        label1 = new Label();
        label2 = new Label();
        label3 = new Label();
        button1 = new Button();
        SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Font = new Font("Yu Gothic UI", 12F);
        label1.Location = new Point(53, 9);
        label1.Name = "label1";
        label1.Size = new Size(52, 21);
        label1.TabIndex = 0;
        label1.Text = "label1";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(57, 39);
        label2.Name = "label2";
        label2.Size = new Size(38, 15);
        label2.TabIndex = 1;
        label2.Text = "label2";
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(65, 56);
        label3.Name = "label3";
        label3.Size = new Size(38, 15);
        label3.TabIndex = 2;
        label3.Text = "label3";
        // 
        // button1
        // 
        button1.Location = new Point(71, 81);
        button1.Name = "button1";
        button1.Size = new Size(75, 23);
        button1.TabIndex = 3;
        button1.Text = "O K";
        button1.UseVisualStyleBackColor = true;
        button1.Click += button1_Click_1;
        // 
        // Form2
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(231, 116);
        Controls.Add(button1);
        Controls.Add(label3);
        Controls.Add(label2);
        Controls.Add(label1);
        Name = "Form2";
        Text = "SCQ";
        ResumeLayout(false);
        PerformLayout();
    }
}

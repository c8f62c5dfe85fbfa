namespace SdCopyQueue;

public partial class Form2 : Form
{
    public Form2()
    {
        InitializeComponent();
        // Set after InitializeComponent, so it overrides the designer's border style.
        FormBorderStyle = FormBorderStyle.FixedSingle;
        label1.Text = "SD Copy Queue ";
        label2.Text = "(C) 2026 - LORBEZO Corp. ";
        label3.Text = "20261024 Ver. 0.0.3 ";


    }

    private void button1_Click_1(object sender, EventArgs e)
    {
        Close();
        
    }
}

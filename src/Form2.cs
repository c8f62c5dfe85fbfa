namespace SdCopyQueue;

public partial class Form2 : Form
{
    public Form2()
    {
        InitializeComponent();
        // Set after InitializeComponent, so it overrides the designer's border style.
        FormBorderStyle = FormBorderStyle.FixedSingle;
        nameLabel.Text = "SD Copy Queue ";
        copyrightLabel.Text = "(C) 2026 - LORBEZO Corp. ";
        versionLabel.Text = "20261024 Ver. 0.0.3 ";


    }

    private void okButton_Click_1(object sender, EventArgs e)
    {
        Close();
        
    }
}

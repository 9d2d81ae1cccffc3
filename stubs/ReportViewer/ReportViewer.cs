// Stand-in for the ReportViewer control (Microsoft.Reporting.WinForms), which no package serves
// here. It holds only what module.SavePDF calls, renders no report, and gives a blank one-page PDF.
using System;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Control
    {
        public LocalReport LocalReport { get; } = new LocalReport();
    }

    public class LocalReport
    {
        /// <summary>
        /// deviceInfo is ignored and every format but PDF throws here, whereas the real LocalReport
        /// also renders Excel, Word and image output.
        /// </summary>
        public byte[] Render(string format, string deviceInfo)
        {
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Render format " + format);
            string[] objects = { "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]>>" };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 4\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.AppendFormat("{0:D10} 00000 n \n", pdf.Length);
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
            }
            int start = pdf.Length;
            pdf.Append(xref).AppendFormat("trailer\n<</Size 4/Root 1 0 R>>\nstartxref\n{0}\n%%EOF\n", start);
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}

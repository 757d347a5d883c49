/*
 * Appends coloured lines to a RichTextBox event log from any thread and trims the oldest lines so
 * at most maxLines remain. Update, Warning and UpdateProgress each format a line and hand it to
 * Append, which re-posts itself to the form's UI thread when called from elsewhere. The encoding
 * only affects how UpdateProgress shows control characters, and it stays ASCII until
 * UpdateSettings replaces it.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DraroNex;

namespace SimpleDataLogger1
{
    /// <summary>
    /// Writes to the event log box from any thread and keeps at most maxLines lines.
    /// </summary>
    public class EventLogUpdater
    {
        private readonly Form1 form;
        private readonly RichTextBox box;
        private int maxLines;
        private bool autoScroll;
        private Encoding encoding = Encoding.ASCII;

        public EventLogUpdater(Form1 form, RichTextBox box, int maxLines, bool autoScroll)
        {
            this.form = form;
            this.box = box;
            this.maxLines = maxLines;
            this.autoScroll = autoScroll;
        }

        public void UpdateSettings(int maxLines, bool autoScroll, Encoding encoding)
        {
            this.maxLines = maxLines;
            this.autoScroll = autoScroll;
            this.encoding = encoding;
        }

        /// <summary>
        /// Adds a line, with the time in front where timestamp is true.
        /// </summary>
        public void Update(string text, bool timestamp)
        {
            Append(timestamp ? $"{DateTime.Now:HH:mm:ss} {text}" : text, box.ForeColor);
        }

        public void Warning(string text)
        {
            Append($"{DateTime.Now:HH:mm:ss} {text}", Color.Red);
        }

        /// <summary>
        /// A line read (with its match) or a command sent, control characters made visible.
        /// </summary>
        public void UpdateProgress(ProgressReport report)
        {
            string data = Utility.TransformControlChars(report.Line.Data, encoding);
            // False is passed because the stamp is the line's own read or send time, not the time
            // it reaches the log.
            Update(report.Line.Received ? $"{report.Line.DateTime:HH:mm:ss} {data} => {report.Match}" : $"{report.Line.DateTime:HH:mm:ss} Sent: {data}", false);
        }

        private void Append(string text, Color color)
        {
            if (form.InvokeRequired)
            {
                // BeginInvoke queues the call without blocking the worker thread.
                form.BeginInvoke((Action)(() => Append(text, color)));
                return;
            }
            // Collapsing the selection at the end makes SelectionColor apply only to the appended
            // text.
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(text + "\n");
            // Lines counts an empty entry after the final newline, hence the minus one; e.g.
            // maxLines 3 with four lines gives 5 - 1 - 3 = 1, so the first line is cut.
            int excess = box.Lines.Length - 1 - maxLines;
            if (excess > 0)
            {
                box.ReadOnly = false;
                box.Select(0, box.GetFirstCharIndexFromLine(excess));
                box.SelectedText = string.Empty;
                box.ReadOnly = true;
            }
            if (autoScroll)
            {
                box.SelectionStart = box.TextLength;
                box.ScrollToCaret();
            }
        }
    }
}

/*
 * Collects timestamped text lines and attachments in memory and mails them as one message over
 * SMTP. Recipient and gateway defaults are read once from an XML file by the static constructor
 * into shared static fields. Callers queue lines with EmailMessage and attachments with
 * AddAttachment, then either poll DoEmailPendingAlerts, which sends once the queue has been quiet
 * for over ten seconds, or call SendEmailsNow directly. Each send attempt is counted in a
 * twelve-slot window of timestamps. An attempt less than three minutes after the one twelve calls
 * earlier trips an auto-shutoff for the life of the instance. SendHtmlEmailNow sends an HTML body
 * at once, outside that window.
 */
#define TRACE

using BaseUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;

namespace BaseClasses
{
    public class TZEmailer
    {
        private const string EmailerSettings = "EmailerSettings";
        /// <summary>
        /// Gateway, sender, recipient and copy defaults are shared by every instance. The static
        /// constructor sets them to empty strings and overwrites them only from a Config node in
        /// the settings file.
        /// </summary>
        private static string DefaultSMTPGateway;
        private static string DefaultFrom;
        private static string DefaultTo;
        private static string DefaultCC;
        /// <summary>
        /// Set once the send rate is exceeded, and nothing in this class clears it, so from then on
        /// SendEmailsNow only empties the message queue.
        /// </summary>
        private bool m_AutoShutOff;
        /// <summary>
        /// Comma-joined address lists keyed by email type, filled by the static constructor and
        /// locked on itself whenever it is read or merged; only the Error list is read when
        /// sending.
        /// </summary>
        private static Dictionary<EmailType, string> m_Addresses;
        /// <summary>
        /// Sliding window of the last twelve send attempts, oldest at the head; SendEmailsNow swaps
        /// the head for the current time on each attempt.
        /// </summary>
        private Queue<DateTime> m_LastSends = new Queue<DateTime>(12);
        /// <summary>
        /// Pending attachments, guarded by the m_Messages lock rather than a lock of their own and
        /// handed to the next message SendEmailsNow builds.
        /// </summary>
        private readonly List<Attachment> m_Attachments = new List<Attachment>();
        private readonly List<string> m_Messages = new List<string>();
        /// <summary>
        /// Time of the last queued line or of the last send from DoEmailPendingAlerts; the
        /// ten-second quiet period is measured from it.
        /// </summary>
        private DateTime m_LastMessagesCheck = DateTime.Now;

        /// <summary>
        /// To and Subject start empty and From starts as the configured default, so with To left
        /// unset a send with no Error list falls back to DefaultTo.
        /// </summary>
        public TZEmailer()
        {
            Subject = string.Empty;
            To = string.Empty;
            From = DefaultFrom;
            // Seeding with DateTime.MaxValue makes the first twelve attempts compare against a
            // future time, giving a negative interval that can never trip the three-minute check.
            for (int i = 0; i < 12; i++)
            {
                m_LastSends.Enqueue(DateTime.MaxValue);
            }
        }

        /// <summary>
        /// Runs once before first use. A missing file is only logged, and a parse error is logged
        /// and swallowed, leaving whatever values were read up to that point.
        /// </summary>
        static TZEmailer()
        {
            DefaultSMTPGateway = string.Empty;
            DefaultFrom = string.Empty;
            DefaultTo = string.Empty;
            DefaultCC = string.Empty;
            m_Addresses = new Dictionary<EmailType, string>();
            string configFile = Global.ApplicationPath + "RalvoLio.TZEmailer.xml";
            if (File.Exists(configFile))
            {
                XmlPersistFile persistFile = new XmlPersistFile();
                try
                {
                    XmlPersistNode root = persistFile.LoadFromXmlFile(configFile, false, null);
                    // Only a root element named TZEmailer is honoured, and its children are
                    // scanned in order, so a later Config node overwrites an earlier one.
                    if (root != null && root.Name == "TZEmailer")
                    {
                        for (int i = 0; i < root.NodeCount; i++)
                        {
                            XmlPersistNode node = root[i];
                            if (node.Name == "Config")
                            {
                                DefaultSMTPGateway = node["Smtp"];
                                DefaultFrom = node["From"];
                                DefaultTo = node["To"];
                                DefaultCC = node["Cc"];
                            }
                            else if (node.Name == "Emails")
                            {
                                // Each child of Emails is named after an email type and holds
                                // Email nodes; unrecognised names are filed under Unknown rather
                                // than skipped.
                                for (int j = 0; j < node.NodeCount; j++)
                                {
                                    XmlPersistNode emailTypeNode = node[j];
                                    EmailType emailType;
                                    switch (emailTypeNode.Name)
                                    {
                                        case "Error":
                                            emailType = EmailType.Error;
                                            break;
                                        case "Warning":
                                            emailType = EmailType.Warning;
                                            break;
                                        case "Status":
                                            emailType = EmailType.Status;
                                            break;
                                        case "Alert":
                                            emailType = EmailType.Alert;
                                            break;
                                        case "AdminNotif":
                                            emailType = EmailType.AdminNotif;
                                            break;
                                        default:
                                            emailType = EmailType.Unknown;
                                            break;
                                    }
                                    string emails = ParseEmail(emailTypeNode);
                                    // Repeated type nodes accumulate, because AddEmails appends to
                                    // any list already stored for that type.
                                    AddEmails(emailType, emails);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }
            else
            {
                Logging.Log("TZEmailer", "Constructor", configFile + " not found", true);
            }
        }

        /// <summary>
        /// Joins the Address attribute of every Email child with commas, skipping children of other
        /// names and empty addresses; children Email a@x and Email b@y give a@x,b@y.
        /// </summary>
        private static string ParseEmail(XmlPersistNode emailTypeNode)
        {
            XmlPersistNode emailNode = null;
            string emails = string.Empty;
            for (int i = 0; i < emailTypeNode.NodeCount; i++)
            {
                emailNode = emailTypeNode[i];
                if (emailNode.Name == "Email")
                {
                    string address = emailNode["Address"];
                    if (!string.IsNullOrEmpty(address))
                    {
                        emails += address;
                        // The comma is decided by position among all children, not among accepted
                        // ones, so a skipped or empty last child leaves a trailing comma;
                        // splitting with RemoveEmptyEntries in the instance AddEmails drops that
                        // empty piece.
                        if (i != emailTypeNode.NodeCount - 1)
                        {
                            emails += ",";
                        }
                    }
                }
            }
            return emails;
        }

        /// <summary>
        /// Merges a list into the stored one for a type, inserting a comma only when both sides are
        /// non-empty: existing a@x plus b@y gives a@x,b@y, while existing empty plus b@y gives b@y.
        /// </summary>
        private static void AddEmails(EmailType emailType, string emailAddresses)
        {
            lock (m_Addresses)
            {
                string existing = string.Empty;
                if (m_Addresses.TryGetValue(emailType, out existing))
                {
                    if (string.IsNullOrEmpty(existing) || string.IsNullOrEmpty(emailAddresses))
                        m_Addresses[emailType] = existing + emailAddresses;
                    else
                        m_Addresses[emailType] = existing + "," + emailAddresses;
                    return;
                }
                m_Addresses.Add(emailType, emailAddresses);
            }
        }

        public void AddAttachment(string fileName)
        {
            // Attachments share the m_Messages lock, so adding one cannot interleave with
            // SendEmailsNow moving them into a message and clearing the list.
            lock (m_Messages)
            {
                Attachment attachment = new Attachment(fileName);
                m_Attachments.Add(attachment);
            }
        }

        public void AddAttachment(string name, string text)
        {
            lock (m_Messages)
            {
                // The text is stored as UTF-8 bytes. The nested lock in the byte overload is the
                // same monitor on the same thread, so it re-enters without blocking.
                byte[] data = Encoding.UTF8.GetBytes(text);
                AddAttachment(name, data);
            }
        }

        public void AddAttachment(string name, byte[] data)
        {
            lock (m_Messages)
            {
                MemoryStream stream = new MemoryStream(data);
                ContentType contentType = new ContentType();
                // Every byte-array attachment, including text from the string overload, is
                // labelled with the PDF media type and the given name.
                contentType.MediaType = "application/pdf";
                contentType.Name = name;
                Attachment attachment = new Attachment(stream, contentType);
                m_Attachments.Add(attachment);
            }
        }

        /// <summary>
        /// Prefixes the line with the current time in general date format and restarts the
        /// quiet-period clock, so a steady stream of lines keeps postponing the send in
        /// DoEmailPendingAlerts.
        /// </summary>
        public void EmailMessage(string message)
        {
            m_LastMessagesCheck = DateTime.Now;
            lock (m_Messages)
            {
                m_Messages.Add(string.Format("{0:G} - {1}", m_LastMessagesCheck, message));
            }
        }

        /// <summary>
        /// Sends only after more than ten seconds without a new line or send, and only when lines
        /// are queued. The clock resets after the attempt even if it failed, so the next try waits
        /// another ten seconds.
        /// </summary>
        public void DoEmailPendingAlerts()
        {
            if (DateTime.Now.Subtract(m_LastMessagesCheck).TotalSeconds > 10d)
            {
                if (m_Messages.Count > 0 || m_Messages.Count > 100)
                {
                    try
                    {
                        SendEmailsNow();
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                    m_LastMessagesCheck = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Splits a delimited list and adds each non-empty piece as a separate recipient, so one
        /// malformed piece does not hide the others in a single combined string.
        /// </summary>
        private void AddEmails(MailAddressCollection addressCollection, string emails)
        {
            foreach (string email in emails.Split(CharArrayConst.EmailDelimiters, StringSplitOptions.RemoveEmptyEntries))
            {
                addressCollection.Add(email);
            }
        }

        /// <summary>
        /// Sends the HTML body at once to the Error list, or to To when that is empty, or to
        /// DefaultTo when both are, along with Cc, Bcc and all pending attachments. It neither
        /// counts toward the shutoff window nor clears the attachment list. Errors from the SMTP
        /// client reach the caller.
        /// </summary>
        public void SendHtmlEmailNow(string html)
        {
            string errorAddresses = string.Empty;
            lock (m_Addresses)
            {
                m_Addresses.TryGetValue(EmailType.Error, out errorAddresses);
                if (errorAddresses == null)
                {
                    errorAddresses = string.Empty;
                }
            }
            if (string.IsNullOrEmpty(errorAddresses))
            {
                errorAddresses = To;
            }
            MailMessage message = new MailMessage();
            message.From = new MailAddress(From);
            if (!string.IsNullOrEmpty(errorAddresses))
            {
                this.AddEmails(message.To, errorAddresses);
            }
            else
            {
                // Reached only when neither the Error list nor To has addresses, so this resolves
                // to DefaultTo.
                this.AddEmails(message.To, !string.IsNullOrEmpty(errorAddresses) ? errorAddresses : !string.IsNullOrEmpty(To) ? To : DefaultTo);
            }
            if (!string.IsNullOrEmpty(Cc))
            {
                this.AddEmails(message.CC, Cc);
            }
            if (!string.IsNullOrEmpty(Bcc))
            {
                this.AddEmails(message.Bcc, Bcc);
            }
            for (int i = 0; i < m_Attachments.Count; i++)
            {
                message.Attachments.Add(m_Attachments[i]);
            }
            message.Subject = Subject;
            message.IsBodyHtml = true;
            message.Body = html;
            // The instance Smtp property takes precedence over the configured gateway whenever it
            // is non-empty.
            SmtpClient client = new SmtpClient(!string.IsNullOrEmpty(Smtp) ? Smtp : DefaultSMTPGateway);
            client.Send(message);
        }

        /// <summary>
        /// Sends all queued lines as one plain-text message. If the rate window trips, it sends a
        /// shutoff notice instead and leaves the queued lines for the next call to discard. Any
        /// failure, including from SMTP, is logged with its inner exception and not rethrown.
        /// </summary>
        public void SendEmailsNow()
        {
            if (m_AutoShutOff)
            {
                m_Messages.Clear();
                return;
            }
            try
            {
                string errorAddresses = string.Empty;
                lock (m_Addresses)
                {
                    m_Addresses.TryGetValue(EmailType.Error, out errorAddresses);
                    if (errorAddresses == null)
                    {
                        errorAddresses = string.Empty;
                    }
                }
                // Every call that gets here counts as an attempt, even with nothing queued.
                // Example: twelve attempts starting at minute 0 and a thirteenth at minute 2.5
                // give 2.5 minutes since the first, which is under 3 and trips the shutoff; a
                // thirteenth at minute 4 passes.
                DateTime oldestSend = m_LastSends.Dequeue();
                m_LastSends.Enqueue(DateTime.Now);
                DateTime now = DateTime.Now;
                TimeSpan sinceOldest = now.Subtract(oldestSend);
                double minutes = sinceOldest.TotalMinutes;
                if (minutes > 0d && minutes < 3d)
                {
                    m_AutoShutOff = true;
                    MailMessage shutOffMessage = new MailMessage();
                    shutOffMessage.From = new MailAddress(From);
                    // MailAddressCollection.Add accepts a comma-separated list, so the chosen
                    // string goes in one call, falling back from the Error list to To to
                    // DefaultTo.
                    shutOffMessage.To.Add(!string.IsNullOrEmpty(errorAddresses) ? errorAddresses : !string.IsNullOrEmpty(To) ? To : DefaultTo);
                    if (!string.IsNullOrEmpty(DefaultCC))
                    {
                        // Only the shutoff notice copies the configured default CC addresses;
                        // regular batches use just the Cc property.
                        foreach (string cc in DefaultCC.Split(CharArrayConst.Comma, StringSplitOptions.RemoveEmptyEntries))
                        {
                            shutOffMessage.CC.Add(cc);
                        }
                    }
                    if (!string.IsNullOrEmpty(Cc))
                    {
                        shutOffMessage.CC.Add(Cc);
                    }
                    shutOffMessage.Subject = Subject;
                    shutOffMessage.Body = "Machine: " + Environment.MachineName + "\r\n";
                    shutOffMessage.Body += string.Format("Notification Time: {0:G}\r\n", DateTime.Now);
                    shutOffMessage.Body += "TZEmailer Auto-Shutoff - Too many messages too quick - PROBLEM TRIGGERED";
                    SmtpClient shutOffClient = new SmtpClient(!string.IsNullOrEmpty(Smtp) ? Smtp : DefaultSMTPGateway);
                    shutOffClient.Send(shutOffMessage);
                }
                else
                {
                    // The count is read under the lock so an empty queue skips building a message.
                    // Lines added afterwards are still picked up, because the body loop reads the
                    // live count.
                    int messageCount = 0;
                    lock (m_Messages)
                    {
                        messageCount = m_Messages.Count;
                    }
                    if (messageCount > 0)
                    {
                        MailMessage message = new MailMessage();
                        message.From = new MailAddress(From);
                        if (!string.IsNullOrEmpty(errorAddresses))
                        {
                            foreach (string address in errorAddresses.Split(CharArrayConst.EmailDelimiters, StringSplitOptions.RemoveEmptyEntries))
                            {
                                message.To.Add(address);
                            }
                        }
                        else
                        {
                            // Reached only with an empty Error list, so the message goes to To or,
                            // if that is empty, to DefaultTo.
                            message.To.Add(!string.IsNullOrEmpty(errorAddresses) ? errorAddresses : !string.IsNullOrEmpty(To) ? To : DefaultTo);
                        }
                        if (!string.IsNullOrEmpty(Cc))
                        {
                            message.CC.Add(Cc);
                        }
                        message.Subject = Subject;
                        message.Body = "Machine: " + Environment.MachineName + "\r\n";
                        message.Body += string.Format("Notification Time: {0:G}\r\n", DateTime.Now);
                        // Body assembly, attachment hand-off and clearing happen under one lock,
                        // so a line queued concurrently is either in this message or left for the
                        // next.
                        lock (m_Messages)
                        {
                            for (int i = 0; i < m_Messages.Count; i++)
                            {
                                message.Body = message.Body + m_Messages[i] + "\r\n";
                            }
                            for (int i = 0; i < m_Attachments.Count; i++)
                            {
                                message.Attachments.Add(m_Attachments[i]);
                            }
                            // Both lists are emptied before Send, so if the send fails these lines
                            // and attachments are not sent again.
                            m_Attachments.Clear();
                            m_Messages.Clear();
                        }
                        SmtpClient client = new SmtpClient(!string.IsNullOrEmpty(Smtp) ? Smtp : DefaultSMTPGateway);
                        client.Send(message);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                if (ex.InnerException != null)
                {
                    Logging.LogException(ex.InnerException);
                }
            }
        }

        public string From { get; set; }

        public string To { get; set; }

        public string Subject { get; set; }

        public string Cc { get; set; }

        public string Bcc { get; set; }

        public string Smtp { get; set; }

        /// <summary>
        /// Keys for the address lists read from the Emails config node; element names other than
        /// the five listed map to Unknown.
        /// </summary>
        public enum EmailType
        {
            Unknown = 0,
            Error = 1,
            Warning = 2,
            Status = 3,
            Alert = 4,
            AdminNotif = 5,
        }
    }
}

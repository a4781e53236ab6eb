// Stand-in for the OpenPOP library (OpenPOP.POP3.POPClient, OpenPOP.MIMEParser.Message), which no
// registry serves: only the members cEmailService calls, handing the POP3 protocol and the MIME
// parsing on to MailKit / MimeKit. Message numbers are 1-based, as in OpenPOP.
using System.Collections;
using System.Linq;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;

namespace OpenPOP.POP3
{
    public class POPClient
    {
        private readonly Pop3Client _client = new Pop3Client();

        public void Connect(string strHost, int intPort, bool booUseSsl)
        {
            _client.Connect(strHost, intPort, booUseSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
        }

        public void Authenticate(string strLogin, string strPassword)
        {
            _client.Authenticate(strLogin, strPassword);
        }

        public void Disconnect()
        {
            if (_client.IsConnected)
            {
                _client.Disconnect(true);
            }
        }

        public int GetMessageCount()
        {
            return _client.GetMessageCount();
        }

        public OpenPOP.MIMEParser.Message GetMessage(int intNumber, bool booOnlyHeader)
        {
            MimeMessage message = booOnlyHeader
                ? new MimeMessage(_client.GetMessageHeaders(intNumber - 1))
                : _client.GetMessage(intNumber - 1);
            return new OpenPOP.MIMEParser.Message(message);
        }
    }
}

namespace OpenPOP.MIMEParser
{
    public class Message
    {
        private readonly MimeMessage _message;

        public Message(MimeMessage message)
        {
            _message = message;
        }

        public string From { get { return _message.From.ToString(); } }

        public string[] TO { get { return _message.To.Mailboxes.Select(m => m.ToString()).ToArray(); } }

        public string Subject { get { return _message.Subject; } }

        public string Date { get { return _message.Headers[HeaderId.Date]; } }

        public string ContentType { get { return _message.Body == null ? null : _message.Body.ContentType.MimeType; } }

        public ArrayList MessageBody
        {
            get
            {
                ArrayList bodies = new ArrayList();
                string body = _message.TextBody ?? _message.HtmlBody;
                if (body != null)
                {
                    bodies.Add(body);
                }
                return bodies;
            }
        }
    }
}

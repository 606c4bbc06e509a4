/*
 * Shapes the data for message export. One response lists message GUIDs as strings; the other
 * carries a single message's sender, subject, sent date, To/Cc/Bcc lists, body and attachment
 * list. These use typed Guid values and PascalCase names, with no enum description mapping.
 */
using Newtonsoft.Json;
using ZendaVo.Utils;
using System;
using System.Collections.Generic;
using System.Net.Mime;

namespace ZendaVo.MessageExport.DTO
{
    public class GetMessageExportListResponse
    {
        public List<String> messageGuids { get; set; }
    }
  
    #region GetMessageExportItem

    public class GetMessageExportItemResponse
    {
        public Guid Guid { get; set; }
        public String Sender { get; set; }
        public String Subject { get; set; }
        public DateTime SentDate { get; set; }
        public List<string> To { get; set; }
        public List<string> Cc { get; set; }
        public List<string> Bcc { get; set; }
        public String Body { get; set; }

        public List<MessageExportAttachment> AttachmentList { get; set; }
    }

    public class MessageExportAttachment
    {
        public Guid Guid { get; set; }

        public String Filename { get; set; }
        public Int64 Size { get; set; }
    }
 
    #endregion
}

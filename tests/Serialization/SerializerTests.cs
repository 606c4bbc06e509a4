/*
 * Checks Serializer on dates in both directions. A DateTime is written in the new Date(...) form
 * and read back equal. A plain ISO 8601 string date is also accepted when deserializing.
 */
using System;
using ZendaVo.Common.Serialization;
using Xunit;

namespace Tests.Serialization
{
    public class SerializerTests
    {
        public class Upload
        {
            public string Name { get; set; }
            public DateTime Created { get; set; }
            public string Status { get; set; }
        }

        public class Sent
        {
            public string Subject { get; set; }
            public DateTime When { get; set; }
        }

        [Fact]
        public void DateIsWrittenAsJavaScriptDateAndReadBack()
        {
            // The expected 1588329015250 is this wall-clock time read as UTC: 1588291200 seconds
            // to that midnight, plus 37815 seconds, times 1000, plus 250.
            var created = new DateTime(2020, 5, 1, 10, 30, 15, 250);
            var json = Serializer.Serialize(new Upload { Name = "report.pdf", Created = created });

            // Milliseconds since 1970-01-01; the null Status is left out.
            Assert.Equal("{\"Name\":\"report.pdf\",\"Created\":new Date(1588329015250)}", json);
            var back = Serializer.Deserialize<Upload>(json);
            Assert.Equal("report.pdf", back.Name);
            Assert.Equal(created, back.Created);
        }

        [Fact]
        public void PlainJsonDateIsReadByTheFallback()
        {
            var sent = Serializer.Deserialize<Sent>("{\"Subject\":\"Hi\",\"When\":\"2021-03-04T05:06:07Z\"}");
            Assert.Equal("Hi", sent.Subject);
            // ToUniversalTime brings the parsed value to UTC before comparing, so the check holds
            // whether the fallback returns local or UTC kind.
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc), sent.When.ToUniversalTime());
        }
    }
}

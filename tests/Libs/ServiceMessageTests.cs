/*
 * Round-trips the service sys-msg classes through Encode and the constructors that parse raw text,
 * and checks a few helpers around them. The helpers are HTML stripping, error-code descriptions,
 * and the JSON response-header parsers of two API clients. The tests share no state beyond the
 * constructor pointing CLog at the temp folder.
 */
using System;
using galvadex.Utils;
using Xunit;
using ErrorCodes = MelraRia.Common.ErrorCodes.ErrorCodes;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace Tests.Libs
{
    public class ServiceMessageTests
    {
        public ServiceMessageTests()
        {
            LibsLog.UseTempFolder();
        }

        [Fact]
        public void RequestEncodesToSysMsgAndResponseDecodesBack()
        {
            // Built with smLogin, the request is written as svclogin and parsed back as
            // e2sSvcLogin, so these two enum values name the same wire command from the two sides.
            var request = new CRequestServiceMessage(EMail2Service.smLogin, "cp-1", "e2uk-1", "svc-1",
                "MSOutlookToolbar", "5.0.0.1", "token-1", 3, 4, 5, 6, "last-1");
            // The & in the value checks that encoding escapes it and parsing restores it.
            request.SetValue("str-email", "a&b@mail.example");
            string raw = request.Encode();

            Assert.Contains("<command>svclogin</command>", raw);
            var atServer = new CRequestServiceMessage(raw);
            Assert.Equal(EMail2Service.e2sSvcLogin, atServer.command);
            Assert.Equal("e2uk-1", atServer.e2UK);
            Assert.Equal("svc-1", atServer.serviceGuid);
            Assert.Equal("a&b@mail.example", atServer.GetValue("str-email"));

            // The reply carries 811, its text and a version string in its header, and the decoded
            // side turns the string into a Version.
            var reply = new CResponseServiceMessage(atServer.command, 811, "session expired", "5.1.0.0");
            reply.SetValue("str-e2uk", atServer.e2UK);
            // Built from e2sSvcLogin, the reply decodes back to smLogin, the mirror of the
            // request's mapping.
            var response = new CResponseServiceMessage(reply.Encode());

            Assert.Equal(EMail2Service.smLogin, response.command);
            Assert.Equal(811, response.errCode);
            Assert.Equal("session expired", response.errDesc);
            Assert.Equal(new Version(5, 1, 0, 0), response.currentToolbarVersion);
            Assert.Equal("e2uk-1", response.data.GetValue("str-e2uk"));
        }

        [Fact]
        public void DecodedRequestWithoutMemberIsRefusedUnlessItIsAnActivation()
        {
            // An empty third argument leaves e2UK empty, which parsing refuses for a login but
            // accepts for an activation.
            string login = new CRequestServiceMessage(EMail2Service.smLogin, "cp-1", "", "svc-1", "t", "1").Encode();
            string activate = new CRequestServiceMessage(EMail2Service.smActivate, "cp-1", "", "svc-1", "t", "1").Encode();

            // ThrowsAny accepts any exception type, so this pins only that parsing fails, not how.
            Assert.ThrowsAny<Exception>(() => new CRequestServiceMessage(login));
            Assert.Equal(EMail2Service.e2sSvcActivate, new CRequestServiceMessage(activate).command);
        }

        [Fact]
        public void InviteTextBetweenTwoScriptBlocksIsKept()
        {
            // Text sits between two script blocks and between two style blocks, so a strip that
            // ran from the first opening tag to the last closing tag would lose Join us and today.
            string text = CUtils.StripHTML("<script>a();</script>Join us<script>b();</script> <style>p{}</style>today<style>i{}</style>", true);

            Assert.Contains("Join us", text);
            Assert.Contains("today", text);
            Assert.DoesNotContain("a();", text);
        }

        [Fact]
        public void PenDirectoryResponseHeaderIsParsed()
        {
            // Serializes an ErrorResponse into the text form that TryParseResponseHeader reads.
            string raw = global::ZendaVo.Common.Serialization.Serializer.Serialize(new galvadex.Services.PenDirectory.penDirApiSvc.ErrorResponse(404, "not found"));

            Assert.True(galvadex.Services.PenDirectory.penDirApiSvc.Response.TryParseResponseHeader(raw, out var header));
            Assert.Equal(404, header.errCode);
        }

        [Fact]
        public void ResponseDecodedFromRawTextKeepsItsOriginalErrorCode()
        {
            var reply = new CResponseServiceMessage(EMail2Service.smLogin, 20, "password protected", "5.1.0.0");

            // After parsing from raw text, originalErrCode must still be 20, the code the reply
            // was built with.
            Assert.Equal(20, new CResponseServiceMessage(reply.Encode()).originalErrCode);
        }

        [Fact]
        public void AliasAddAndRemoveFailuresLookUpTheirOwnDescriptions()
        {
            Assert.Equal("Email Alias add failed", ErrorCodes.GetErrorDescription(ErrorCodes.EmailAliasAddFailed));
            Assert.Equal("Email Alias remove failed", ErrorCodes.GetErrorDescription(ErrorCodes.EmailAliasRemoveFailed));
        }

        [Fact]
        public void ApiErrorResponseHeaderWithNegativeCodeIsParsed()
        {
            // A hand-written header with errCode -1 checks that the parser accepts a negative
            // code.
            const string raw = "{\"header\":{\"command\":\"missing\",\"timestamp\":\"2020-05-01T10:30:15Z\",\"errCode\":-1,\"errDesc\":\"no contact\",\"serverVersion\":\"5.0\"}}";

            Assert.True(galvadex.API.apiSvc.Response.TryParseResponseHeader(raw, out var header));
            Assert.Equal(-1, header.errCode);
        }
    }
}

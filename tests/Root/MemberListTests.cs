/*
 * Adds a member whose address has mixed case, then checks that the list returns that same instance
 * for the address and leaves needServiceCall false.
 */
using galvadex.Client;
using Xunit;

namespace Tests.Root
{
    public class MemberListTests
    {
        [Fact]
        public void MemberAddedWithMixedCaseIsFoundWithoutServiceCall()
        {
            var members = new CActivationMemberList("act-1");
            var ann = new CMember("Ann.Lee@Mail.Example") { guid = "g-1", state = "active" };
            members.AddMemberInfo(ann);

            Assert.Same(ann, members.GetMemberInfo("Ann.Lee@Mail.Example"));
            Assert.False(members.needServiceCall);
        }
    }
}

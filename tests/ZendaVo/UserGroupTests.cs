using MelraRia.ClientLib.Extensions;
using Xunit;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;

namespace Tests.ZendaVo
{
    public class UserGroupTests
    {
        /// <summary>The message composer and the New menu parse the user's group type; an unknown or missing one must not give professional options.</summary>
        [Fact]
        public void UnknownOrMissingGroupIsNotProfessional()
        {
            Assert.False(EnumConverter.EnumTryParse("unknown", out UserGroupEnum group));
            Assert.NotEqual(UserGroupEnum.Professional, group);
            Assert.Equal(UserGroupEnum.Professional, EnumConverter.Convert<UserGroupEnum>("pro"));
        }
    }
}

using System;
using System.Linq;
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

        /// <summary>MailAttachment keeps its status as the name (x.ToString()) and reads it back with EnumTryParse; every status but New's aliases must come back as itself.</summary>
        [Fact]
        public void AttachmentStatusNamesComeBackAsThemselves()
        {
            foreach (var name in Enum.GetNames(typeof(AttachmentStatusEnum)).Except(new[] { "None", "New", "Uploading", "Populated" }))
            {
                Assert.True(EnumConverter.EnumTryParse(name, out AttachmentStatusEnum status));
                Assert.Equal(name, status.ToString());
            }
        }
    }
}

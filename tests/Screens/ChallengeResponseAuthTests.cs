/*
 * Drives the invite command of the challenge-response view model through its checks in order:
 * blank member ID, empty confirmation, mismatched confirmation, then a match. Each failure sets
 * Status to a localized resource text and raises no close request. Only the matching pair clears
 * Status and raises a single close with result true.
 */
using System.Collections.Generic;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using Xunit;
using Keys = torvelia.Client.ToolbarUi.Resources.MelraRiaAddinResourceKey.ChallengeResponseAuth;

namespace Tests.Screens
{
    public class ChallengeResponseAuthTests
    {
        [Fact]
        public void Invite_ClosesWithTrue_OnlyWhenBothEntriesMatch()
        {
            var vm = new ChallengeResponseAuthViewModel { NewUserEmail = "new@mail.example" };
            var results = new List<bool?>();
            // Every close result is collected, so the test can show that the failed attempts
            // raised none.
            vm.InviteCommand.CloseRequested += (s, e) => results.Add(e.Result);

            vm.InviteCommand.Execute(null);
            Assert.Equal(MelraRiaResources.Instance[Keys.StatusCannotBeBlank], vm.Status);

            vm.MemberId = "A-100";
            vm.InviteCommand.Execute(null);
            Assert.Equal(MelraRiaResources.Instance[Keys.StatusConfirmationEmpty], vm.Status);

            vm.MemberIdConfirm = "A-101";
            vm.InviteCommand.Execute(null);
            Assert.Equal(MelraRiaResources.Instance[Keys.StatusDoesNotMatch], vm.Status);
            Assert.Empty(results);

            vm.MemberIdConfirm = "A-100";
            vm.InviteCommand.Execute(null);
            Assert.Null(vm.Status);
            Assert.Equal(new bool?[] { true }, results);
            Assert.Equal("A-100", vm.MemberId);
        }
    }
}

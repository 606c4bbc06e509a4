using galvadex.Client;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Xunit;

namespace Tests.Root
{
    /// <summary>
    /// The tutorial pages already shown or switched off are not shown again (the showing branch
    /// opens a browser form and is left out).
    /// </summary>
    [Collection("CConfig")]
    public class FirstActionTests
    {
        [Fact]
        public void TutorialAlreadyShownIsNotShownAgain()
        {
            CConfig.settings.disableFirstTimeActions = false;
            CConfig.settings.firstActionsFlags = EFirstActionTutorial.fatOpenSelretec | EFirstActionTutorial.fatReplySelretec;

            Assert.False(CConfig.CheckFirstAction(EFirstActionTutorial.fatReplySelretec));
            Assert.Equal(EFirstActionTutorial.fatOpenSelretec | EFirstActionTutorial.fatReplySelretec, CConfig.settings.firstActionsFlags);
        }

        [Fact]
        public void SwitchedOffTutorialsAreNotShownNorMarked()
        {
            CConfig.settings.disableFirstTimeActions = true;
            CConfig.settings.firstActionsFlags = EFirstActionTutorial.fatNone;

            Assert.False(CConfig.CheckFirstAction(EFirstActionTutorial.fatNewSelretec));
            Assert.Equal(EFirstActionTutorial.fatNone, CConfig.settings.firstActionsFlags);
        }
    }
}

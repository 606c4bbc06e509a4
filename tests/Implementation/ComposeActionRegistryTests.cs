/*
 * Tests ComposeActionRegistry as a holder of one pending compose action. Push stores an action
 * either with an account key or from a ribbon button id that it maps to an action. Pop returns
 * that action once, together with the SecureAccountBinding the key names, and after that it
 * returns None.
 */
using System;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>The pending compose action that a ribbon click leaves for the next new inspector.</summary>
    public class ComposeActionRegistryTests
    {
        public ComposeActionRegistryTests()
        {
            LibsLog.UseTempFolder();
        }

        [Fact]
        public void PushedActionAndTheAccountNamedByItsKeyArePoppedOnce()
        {
            var binding = new SecureAccountBinding { PortalGuid = Guid.NewGuid(), PortalUser = "ann@example.test" };
            // The binding is registered so that Pop can find it by the key pushed below, and the
            // test expects that very instance back.
            SecureAccountBinding.Add(binding);

            ComposeActionRegistry.Push(ComposeAction.ReplySecure, binding.GetKey());

            Assert.Equal(ComposeAction.ReplySecure, ComposeActionRegistry.Pop(out var popped));
            Assert.Same(binding, popped);
            // A second Pop finds nothing left, because the first Pop used up the action.
            Assert.Equal(ComposeAction.None, ComposeActionRegistry.Pop(out popped));
            Assert.Null(popped);
        }

        [Fact]
        public void RibbonButtonIdIsPushedAsItsComposeAction()
        {
            Assert.Equal(ComposeAction.ForwardSecure, ComposeActionRegistry.Push(356, "ribbon"));
            Assert.Equal(ComposeAction.ForwardSecure, ComposeActionRegistry.Pop(out _));

            // A button id with no matching action makes Push return None.
            Assert.Equal(ComposeAction.None, ComposeActionRegistry.Push(9999, "ribbon"));
        }
    }
}

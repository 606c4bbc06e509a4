/*
 * Holds an optional Guid of the last message sent.
 */
using System;

namespace MelraRia.ClientLib.Models
{
    public class ActivationSettings
    {
        public Guid? LastSentMessageGuid { get; set; }
    }
}

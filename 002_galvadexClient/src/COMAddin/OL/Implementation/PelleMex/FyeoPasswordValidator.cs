/*
 * Looks up the activation by GUID through CConfig, ignores the result, and returns false for every
 * input.
 */
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    class FyeoPasswordValidator
    {
        [Obsolete("Not sure if this does anything.")]
        public bool Validate(string activationGuid, string msgGuid, string password)
        {
            CConfig.GetActivationByGUID(activationGuid);
          
            return false;
        }
    }
}

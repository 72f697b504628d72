/*
 * Runs for AUTHENTICATE events and starts the service's sign-in; the outcome comes back later as
 * events from SocialService.
 */
using System;
using robotlegs.bender.extensions.commandCenter.api;

using fenlaro.extensions.social.api;

using UnityEngine;

namespace fenlaro.extensions.social.impl
{
    public class SocialCommand : ICommand
    {

        [Inject]
        public SocialEvent evt { get; set; }

        [Inject]
        public ISocialService service { get; set; }

        public void Execute()
        {
            // Any other event type does nothing.
            switch ((SocialEvent.Type)evt.type)
            {
                case SocialEvent.Type.AUTHENTICATE:
                    service.Authenticate();
                    break;
            }
        }
    }
}

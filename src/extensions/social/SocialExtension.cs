/*
 * Sets up the social feature. It binds ISocialService to one shared SocialService, routes the
 * social events to their commands and pairs any ISocialLeaderboardView with
 * SocialLeaderboardMediator. Both leaderboard event types go to the same command, which switches
 * on the type.
 */
using System;

using UnityEngine;

using robotlegs.bender.extensions.mediatorMap.api;
using robotlegs.bender.extensions.eventCommandMap.api;
using robotlegs.bender.framework.api;

using fenlaro.extensions.social.api;
using fenlaro.extensions.social.impl;

namespace fenlaro.extensions.social
{
    public class SocialExtension : IExtension
    {

        /// <summary>
        /// Extend uses both maps, so they must be injected before it runs.
        /// </summary>
        [Inject]
        public IEventCommandMap commandMap { get; set; }

        [Inject]
        public IMediatorMap mediatorMap { get; set; }

        public SocialExtension()
        {
        }

        public void Extend(IContext context)
        {

            context.injector.Map<ISocialService>().ToSingleton<SocialService>(false);

            commandMap.Map(SocialEvent.Type.AUTHENTICATE).ToCommand<SocialCommand>();
            commandMap.Map(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD).ToCommand<SocialLeaderboardCommand>();
            commandMap.Map(SocialLeaderboardEvent.Type.REPORT_SCORE).ToCommand<SocialLeaderboardCommand>();

            commandMap.Map(SocialLoggedInEvent.Type.REQUEST).ToCommand<SocialRequestLoggedInCommand>();

            mediatorMap.Map<ISocialLeaderboardView>().ToMediator<SocialLeaderboardMediator>();

        }

    }
}

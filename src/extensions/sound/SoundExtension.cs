/*
 * Wires sound into the context. All three SoundEvent types run SoundCommand, and each ISoundView
 * gets a SoundMediator that forwards its events to the shared bus, so views reach SoundService
 * only through commands.
 */
using fenlaro.extensions.sound.api.events;
using fenlaro.extensions.sound.api.view;
using fenlaro.extensions.sound.impl;
using robotlegs.bender.framework.api;

namespace fenlaro.extensions.sound
{
	public class SoundExtension : IExtension
	{
		[Inject]
		public robotlegs.bender.extensions.eventCommandMap.api.IEventCommandMap commandMap { get; set; }

		[Inject]
		public robotlegs.bender.extensions.mediatorMap.api.IMediatorMap mediatorMap { get; set; }

		/// <summary>
		/// Uses both injected maps, so they must be set before Extend is called.
		/// </summary>
		public void Extend(IContext context)
		{
			// One service, so a new music track always replaces the one playing.
			context.injector.Map<SoundService>().AsSingleton();
			commandMap.Map(SoundEvent.Type.PLAY_SOUND_EFFECT).ToCommand<SoundCommand>();
			commandMap.Map(SoundEvent.Type.PLAY_MUSIC_TRACK).ToCommand<SoundCommand>();
			commandMap.Map(SoundEvent.Type.STOP_MUSIC_TRACK).ToCommand<SoundCommand>();
			mediatorMap.Map(typeof(ISoundView)).ToMediator(typeof(SoundMediator));
		}
	}
}

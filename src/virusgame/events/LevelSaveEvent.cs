/*
 * Event that carries a LevelInfoVO under its single SAVE type; LevelSaveInfoCommand copies it into
 * the model for the next game page.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;
using fenlaro.virusgame.vo;

namespace fenlaro.virusgame.events {
	public class LevelSaveEvent : Event {
		public enum Type {
			SAVE
		}

		private LevelInfoVO _levelInfo;

		public LevelSaveEvent (LevelSaveEvent.Type type, LevelInfoVO levelInfo) : base(type) {
			this._levelInfo = levelInfo;
		}

		public LevelInfoVO LevelInfo {
			get {
				return _levelInfo;
			}
		}
	}
}

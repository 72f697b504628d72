/*
 * Score request and result events, plus the user and score value objects they carry.
 */
using robotlegs.bender.extensions.eventDispatcher.impl;
using System.Collections.Generic;

namespace fenlaro.extensions.facebook.api
{
	public class FacebookScoreEvent : Event
	{
		public enum Type
		{
			SUBMIT_SCORE,
			GET_SCORES,
			ON_SUBMIT_SCORE_SUCCESS,
			ON_SUBMIT_SCORE_FAIL,
			ON_GET_SCORES_SUCCESS,
			ON_GET_SCORES_FAIL
		}

		int _score;
		
		List<FacebookUserScoreVO> _scores;

		public FacebookScoreEvent (Type type) : base (type)
		{
		}
		
		/// <summary>
		/// Score is set only by this constructor and Scores only by the list constructor; the other
		/// stays at its default, 0 or null.
		/// </summary>
		public FacebookScoreEvent(Type type, int score) : base (type)
		{
			_score = score;
		}
			
		public FacebookScoreEvent(Type type, List<FacebookUserScoreVO> scores) : base (type)
		{
			_scores = scores;
		}
		
		public List<FacebookUserScoreVO> Scores
		{
			get { return _scores; }
		}

		public int Score
		{
			get { return _score; }
		}
	}

	public class FacebookUserVO
	{
		public string name;
		public string id;

		public FacebookUserVO (string name, string id)
		{
			this.name = name;
			this.id = id;
		}
	}

	/// <summary>
	/// Adds a score to the user's name and id; used as the element type of Scores.
	/// </summary>
	public class FacebookUserScoreVO : FacebookUserVO
	{
		public int score;

		public FacebookUserScoreVO (int score, string name, string id) : base (name, id)
		{
			this.score = score;
		}
	}
}

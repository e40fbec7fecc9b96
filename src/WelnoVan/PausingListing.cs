using System.Collections.Generic;
using System.Linq;
using WelnoVan.PauseTypes;

namespace WelnoVan
{
	/// <summary>
	/// The interpreters one GameObject's filtering produced: the filters add to the pause list
	/// (PauseInclusion.Pause) or to the don't-pause list (PauseInclusion.DontPause).
	/// </summary>
	public class PausingListing
	{
		private PauseController controller;
		private List<IPauseProtocolInterpreter> pauseList = new List<IPauseProtocolInterpreter>();
		private List<IPauseProtocolInterpreter> dontPauseList = new List<IPauseProtocolInterpreter>();

		/// <summary>The list the filter being run adds to.</summary>
		public List<IPauseProtocolInterpreter> SelectedList { get; private set; }

		/// <summary>What this listing pauses: the pause list, once each, less the don't-pause list.</summary>
		public List<IPauseProtocolInterpreter> currentlyPauseList = new List<IPauseProtocolInterpreter>();

		/// <summary>What a filter keeps running, once each.</summary>
		public List<IPauseProtocolInterpreter> nonPauseInterpreterList = new List<IPauseProtocolInterpreter>();

		public PausingListing(PauseController pause_controller)
		{
			controller = pause_controller;
			SelectedList = pauseList;
		}

		public void SetSelectedList(PauseInclusion inclusion)
		{
			SelectedList = inclusion == PauseInclusion.Pause ? pauseList : dontPauseList;
		}

		/// <summary>
		/// Interpreters are equal when they wrap the same component, so an object listed by several
		/// filters is paused (and its state saved) only once.
		/// </summary>
		public void RefreshPauseList()
		{
			nonPauseInterpreterList = dontPauseList.Distinct().ToList();
			currentlyPauseList = pauseList.Distinct().Where(i => !nonPauseInterpreterList.Contains(i)).ToList();
		}

		public void Pause()
		{
			controller.PauseIndividualListing(this);
		}

		public void Unpause()
		{
			controller.UnpauseIndividualListing(this);
		}
	}
}

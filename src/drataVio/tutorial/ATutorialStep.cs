using drataVio.core;
using drataVio.models;

namespace drataVio.tutorial
{
	// A hint the feedback queue shows once per user: text from i18n "tutorial.step.<name>"
	public abstract class ATutorialStep
	{
		private readonly string _name;

		public string text { get; private set; }
		public bool noSound { get; private set; }

		protected ATutorialStep(string name, bool noSound)
		{
			_name = name;
			this.noSound = noSound;
		}

		private string dataStoreName
		{
			// The key is per user and step, "tutorial.<userID>.<name>", so another user on the
			// same device sees the steps again.
			get { return "tutorial." + Models.user.userID + "." + _name; }
		}

		// does the step apply to the current state of the game?
		protected abstract bool Applies();

		// false when the step does not apply now; else prepares the text and remembers the step as shown
		public bool Init()
		{
			if (!Applies())
				return false;
			text = Models.i18n.Get("tutorial.step." + _name);
			// The step is marked as shown as soon as Init succeeds, before it is displayed.
			DataStore.SetInt(dataStoreName, 1);
			return true;
		}

		public virtual bool IsCompleted()
		{
			// Completed if the server list contains the step or the local flag is set. With no
			// server list only the local flag counts.
			return (Models.user.tutorial != null && Models.user.tutorial.Contains(_name))
				|| DataStore.GetInt(dataStoreName, 0) == 1;
		}
	}
}

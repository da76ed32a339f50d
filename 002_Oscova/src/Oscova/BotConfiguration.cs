/*
 * Holds the bot's settings as observable properties: every setter stores the value and then raises
 * a property-changed notification with the property's name, so bound listeners see each change.
 * The constructor assigns its defaults through those setters, so notifications also fire during
 * construction. Scoring and machine-learning settings are separate objects created once and
 * exposed read-only. The processing mode setter checks the license before it accepts a value.
 */
using Melrono.Bot.Oscova.Delegates;
using Melrono.Bot.Utilities;
using Melrono.Utilities;
using Melrono.Utilities.Components;

namespace Melrono.Bot.Oscova
{
	public class BotConfiguration : ViewModelBase
	{
		private ProcessingMode processingMode;
		private bool requiredRecognizersOnly;
		private bool replaceResponseVariable;
		private IntentNameProvider intentNameProvider;
		private int maxIntentCount;
		private int contextLifespan;
		private bool showIntentInterpretation;
		private bool useFullIntentName;
		private bool storeUserHistory;
		private int userHistoryLimit;
		private string mainUserID;
		private string botID;
		private bool decryptRequest;
		private bool checkIntentNames;
		private bool removeContextOnFallback;
		private char[] contextSeperators;
		private readonly ScoreConfiguration scoreConfiguration;
		private readonly MachineLearningConfiguration machineLearningConfiguration;

		/// <summary>
		/// Defaults: at most five intents, a context lifespan of five, ten history entries kept,
		/// response variables replaced, full intent names used and checked, and context removed on
		/// fallback.
		/// </summary>
		public BotConfiguration()
		{
			this.ReplaceResponseVariable = true;
			this.RequiredRecognizersOnly = false;
			this.MaxIntentCount = 5;
			this.ProcessingMode = ProcessingMode.Standard;
			this.ContextLifespan = 5;
			this.ShowIntentInterpretation = false;
			this.UseFullIntentName = true;
			this.scoreConfiguration = new ScoreConfiguration();
			this.machineLearningConfiguration = new MachineLearningConfiguration();
			// The identity default hands intent names back unchanged, e.g. "greet" stays "greet".
			this.IntentNameProvider = (s) => s;
			this.StoreUserHistory = true;
			this.UserHistoryLimit = 10;
			// Each new configuration gets its own generated user and bot identifiers, so two
			// instances do not share them unless they are set explicitly.
			this.MainUserId = Utility.Text.GetUniqueId();
			this.BotId = Utility.Text.GetUniqueId();
			this.DecryptRequest = false;
			this.CheckIntentNames = true;
			this.RemoveContextOnFallback = true;
		}

		public bool ReplaceResponseVariable { get { return replaceResponseVariable; } set { replaceResponseVariable = value; base.OnPropertyChanged(nameof(this.ReplaceResponseVariable)); } }
		public IntentNameProvider IntentNameProvider { get { return intentNameProvider; } set { intentNameProvider = value; base.OnPropertyChanged(nameof(this.IntentNameProvider)); } }
		/// <summary>
		/// Only a getter: callers change the scoring object's contents, not which object is held.
		/// </summary>
		public ScoreConfiguration Scoring { get { return scoreConfiguration; } }
		public MachineLearningConfiguration MachineLearning { get { return machineLearningConfiguration; } }
		public bool RequiredRecognizersOnly { get { return requiredRecognizersOnly; } set { requiredRecognizersOnly = value; base.OnPropertyChanged(nameof(this.RequiredRecognizersOnly)); } }
		public int MaxIntentCount { get { return maxIntentCount; } set { maxIntentCount = value; base.OnPropertyChanged(nameof(this.MaxIntentCount)); } }
		public ProcessingMode ProcessingMode
		{
			get { return processingMode; }
			set
			{
				// A trial license rejects Deep mode by throwing before the field changes, so the
				// old mode stays and no notification is raised; other modes are accepted.
				if (OscovaBot.License.IsTrial && value == ProcessingMode.Deep) throw new LicenseTypeException();
				processingMode = value;
				base.OnPropertyChanged(nameof(this.ProcessingMode));
			}
		}
		public int ContextLifespan { get { return contextLifespan; } set { contextLifespan = value; base.OnPropertyChanged(nameof(this.ContextLifespan)); } }
		public bool ShowIntentInterpretation { get { return showIntentInterpretation; } set { showIntentInterpretation = value; base.OnPropertyChanged(nameof(this.ShowIntentInterpretation)); } }
		public bool UseFullIntentName { get { return useFullIntentName; } set { useFullIntentName = value; base.OnPropertyChanged(nameof(this.UseFullIntentName)); } }
		public bool StoreUserHistory { get { return storeUserHistory; } set { storeUserHistory = value; base.OnPropertyChanged(nameof(this.StoreUserHistory)); } }
		/// <summary>
		/// BotUser passes this as the limit each time it stores a response in its history.
		/// </summary>
		public int UserHistoryLimit { get { return userHistoryLimit; } set { userHistoryLimit = value; base.OnPropertyChanged(nameof(this.UserHistoryLimit)); } }
		public string MainUserId { get { return mainUserID; } set { mainUserID = value; base.OnPropertyChanged(nameof(this.MainUserId)); } }
		public string BotId { get { return botID; } set { botID = value; base.OnPropertyChanged(nameof(this.BotId)); } }
		public bool DecryptRequest { get { return decryptRequest; } set { decryptRequest = value; base.OnPropertyChanged(nameof(this.DecryptRequest)); } }
		public bool CheckIntentNames { get { return checkIntentNames; } set { checkIntentNames = value; base.OnPropertyChanged(nameof(this.CheckIntentNames)); } }
		public bool RemoveContextOnFallback { get { return removeContextOnFallback; } set { removeContextOnFallback = value; base.OnPropertyChanged(nameof(this.RemoveContextOnFallback)); } }
		
	}
}

/*
 * Runs one interface effect as a dialogue step. Each constructor stores its arguments and sets at
 * most one mode flag. Once the base Run has marked the step running, Update checks that flag and
 * makes one Interface or Timer call. Two constructors instead add a pair of steps to a
 * DialogueQueue, so the interface fade and the black bars switch together. The shop mode is
 * Infinite and only opens a shop. SuperSkip and SavedSuperSkip jump effects to their end state
 * with zero duration, and SavedSuperSkip also uses time 0.
 */
using Microsoft.Xna.Framework;


namespace JohnnyOutlaw
{
	class InterfaceCommands : Dialogue
	{
		#region Variabls
		Interface theInterface;
		double duration;
		/// <summary>
		/// Each constructor sets at most one of these mode flags. Update and both skip methods test
		/// them in an if-else chain, so the first true flag in each chain's order decides the call.
		/// </summary>
		bool BlackBar;
		int blackBarHeight;
		bool FadeInterface;
		byte targetAlpha;
		bool AddText;
		string theText;
		bool RemoveText;
		bool StartTimer;
		Timer theTimer;
		/// <summary>
		/// Only the shop constructor sets this. It keeps Update out of the timed branch, so nothing
		/// in this class ends a shop step.
		/// </summary>
		bool Infinite;
		ShopType shopType;
		bool TipTexter;
		string TipText;
		bool TopText;
		bool KeyTutorial;
		KeyBinding theKey;
		bool Fader;
		Color MaskColor;
		#endregion

		public InterfaceCommands(ref Interface Interface, byte TargetAlpha, double Duration, Color maskColor)
		{
			Fader = true;
			MaskColor = maskColor;
			targetAlpha = TargetAlpha;
			duration = Duration;
			theInterface = Interface;
			// This assigns the Duration parameter, which hides the inherited member of the same
			// name.
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
		}

		public InterfaceCommands(ref Interface Interface, int BlackBarHeight, double BBduration = 0)
		{
			BlackBar = true;
			blackBarHeight = BlackBarHeight;
			duration = BBduration;
			theInterface = Interface;
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
		}

		public InterfaceCommands(ref Interface Interface, double Duration, string tipText, bool Top = false)
		{
			TipText = tipText;
			TipTexter = true;
			duration = Duration;
			theInterface = Interface;
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
			TopText = Top;
		}

		public InterfaceCommands(ref Interface Interface, KeyBinding aKey, double Duration, string tipText, bool Top = false)
		{
			TipText = tipText;
			KeyTutorial = true;
			theKey = aKey;
			duration = Duration;
			theInterface = Interface;
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
			TopText = Top;
		}

		public InterfaceCommands(ref Interface Interface, byte TargetAlpha, double Fduration = 0)
		{
			FadeInterface = true;
			targetAlpha = TargetAlpha;
			duration = Fduration;
			theInterface = Interface;
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
		}

		/// <summary>
		/// Sets no mode flag of its own and adds two steps instead. Overload resolution sends
		/// (byte, double) to the FadeInterface constructor and (int, double) to the BlackBar
		/// constructor. On fades the interface to alpha 0 and adds 100-high bars over 2.0. Off
		/// restores alpha 255 and removes the bars over 1.0.
		/// </summary>
		public InterfaceCommands(ref Interface Interface, ref DialogueQueue Dialogues, bool On)
		{
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
			
			if (On)
			{
				Dialogues.Add(new InterfaceCommands(ref Interface, (byte)0, 2.0));
				Dialogues.Add(new InterfaceCommands(ref Interface, 100, 2.0));
			}
			else
			{
				Dialogues.Add(new InterfaceCommands(ref Interface, (byte)255, 1.0));
				Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1.0));
			}
		}

		/// <summary>
		/// Adds the same pair of steps as the constructor above, with the caller's Time used for
		/// both.
		/// </summary>
		public InterfaceCommands(ref Interface Interface, ref DialogueQueue Dialogues, bool On, double Time)
		{
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;

			if (On)
			{
				Dialogues.Add(new InterfaceCommands(ref Interface, (byte)0, Time));
				Dialogues.Add(new InterfaceCommands(ref Interface, 100, Time));
			}
			else
			{
				Dialogues.Add(new InterfaceCommands(ref Interface, (byte)255, Time));
				Dialogues.Add(new InterfaceCommands(ref Interface, 0, Time));
			}
		}

		public InterfaceCommands(ref Interface Interface, string Text, double Tduration)
		{
			AddText = true;
			theText = Text;
			duration = Tduration;
			theInterface = Interface;
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
		}

		public InterfaceCommands(ref Interface Interface)
		{
			RemoveText = true;
			theInterface = Interface;
			Duration = 0;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
		}

		public InterfaceCommands(ref Timer timer, double Sduration)
		{
			StartTimer = true;
			theTimer = timer;
			duration = Sduration;
			isSkippable = false;
			isRunning = false;
			TimeSet = false;
			Drawable = false;
		}

		/// <summary>
		/// The shop step is drawable, Infinite and marked unsuperskippable. FirstRunDone guards the
		/// one-time OpenShop call in Update.
		/// </summary>
		public InterfaceCommands(ref Interface Interface, ShopType type)
		{
			theInterface = Interface;
			shopType = type;
			isSkippable = false;
			isRunning = false;
			Drawable = true;
            Infinite = true;
			unsuperskippable = true;
			FirstRunDone = false;
		}
		
		public override void Update(double gameTime)
		{
			Run();

			// Opens the shop at most once per step, and only when no shop is current or the
			// current one is closed.
			if (!FirstRunDone && isRunning && shopType != ShopType.None && 
				(theInterface.CurrentShop == null || !theInterface.CurrentShop.isOpen)) // If the shop isn't open
			{
				FirstRunDone = true;
				theInterface.OpenShop(shopType, gameTime); // Open it
			}

			if (isRunning && !Infinite)
			{
				if (Fader)
				{
					theInterface.FadeOut(targetAlpha, duration, gameTime, MaskColor);
				} 
				else if (BlackBar)
				{
					theInterface.AddBlackBars(blackBarHeight, duration, gameTime);
				}
				else if (FadeInterface)
				{
					theInterface.FadeInterface(targetAlpha, duration, gameTime);
				}
				else if (AddText)
				{
					theInterface.AddText(theText, duration, gameTime);
				}
				else if (RemoveText)
				{
					theInterface.RemoveText(gameTime);
				}
				else if (StartTimer)
				{
					theTimer.Start(gameTime, duration);
				}
				else if (TipTexter)
				{
					theInterface.SetTipText(TipText, gameTime, duration, 255, TopText);
				}
				else if (KeyTutorial)
				{
					theInterface.SetKeyTutorial(theKey, gameTime, TipText, duration, 255);
				}

				// The finish time is taken on the first running Update. When Duration is 0, the
				// check below ends the step in that same Update, so the interface call is made
				// once. When Duration is greater than 0, the call repeats every Update until
				// gameTime reaches FinishTime.
				if (!TimeSet)
				{
					FinishTime = gameTime + Duration;
					TimeSet = true;
				}

				if (gameTime >= FinishTime)
				{
					isRunning = false;
					// Clearing TimeSet lets the step take a fresh finish time if it runs again.
					TimeSet = false;
				}
			}
		}

		/// <summary>
		/// Fades and bars are applied with zero duration so they land at their end state at once.
		/// Tip text keeps its duration but is shown at alpha 175 instead of 255. AddText,
		/// StartTimer and KeyTutorial steps have no branch here, so skipping them does nothing.
		/// </summary>
		public override void SuperSkip(double gameTime)
		{
			if (shopType != ShopType.None && 
				(theInterface.CurrentShop == null || !theInterface.CurrentShop.isOpen)) // If the shop isn't open
			{
				theInterface.OpenShop(shopType, gameTime); // Open it
			}
			else if (!Infinite)
			{
				if (FadeInterface)
				{
					theInterface.FadeInterface(targetAlpha, 0, gameTime);
				}
				else if (BlackBar)
				{
					theInterface.AddBlackBars(blackBarHeight, 0, gameTime);
				}
				else if (Fader)
				{
					theInterface.FadeOut(targetAlpha, 0, gameTime, MaskColor);
				}
				else if (TipTexter)
				{
					theInterface.SetTipText(TipText, gameTime, duration, 175, TopText);
				}
				else if (RemoveText)
				{
					theInterface.RemoveText(gameTime);
				}
			}
			 
		}

		/// <summary>
		/// Applies end states with time 0. Only bars, the interface fade and text removal are
		/// handled. Fader, tip-text and key-tutorial steps are left out.
		/// </summary>
		public override void SavedSuperSkip()
		{
			if (shopType != ShopType.None && 
				(theInterface.CurrentShop == null || !theInterface.CurrentShop.isOpen)) // If the shop isn't open
			{
				theInterface.OpenShop(shopType, 0); // Open it
			}
			else if (!Infinite)
			{
				if (BlackBar)
				{
					theInterface.AddBlackBars(blackBarHeight, 0, 0);
				}
				else if (FadeInterface)
				{
					theInterface.FadeInterface(targetAlpha, 0, 0);
				}
				else if (RemoveText)
				{
					theInterface.RemoveText(0);
				}
			}
		}
	}
}

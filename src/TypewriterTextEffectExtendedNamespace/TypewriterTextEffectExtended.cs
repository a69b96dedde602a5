using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TypewriterTextEffectExtendedNamespace
{
	[RequireComponent(typeof(Text))]
	public class TypewriterTextEffectExtended : MonoBehaviour
	{		
		[Header("Speed")]
		[Tooltip("Delay before the text starts appear (in seconds)")]
		[SerializeField] private float StartDelay = 2.0f; 
		[Tooltip("Speed of printing (symbols per minute)")]
		[SerializeField] private int Speed = 600;						   
		/// <summary>
		/// Seconds per character, recomputed in Start as 60 / Speed; 600 per minute gives 0.1 s.
		/// </summary>
		private float interval = 0.1f;												

		[Tooltip("When checked, allows to immediately interrupt printing and show whole text if user press the button, defined in the \"Key\" field")]
		[SerializeField] private bool InterruptPrinting = true;																							
		[Tooltip("Specifies the keyboard button to interrupt printing. Use Unity's standart key names.")]
		[SerializeField] private string Key = "escape";

		[Header("Cursor")]
		[Tooltip("Show flashing cursor")]
		[SerializeField] private bool Cursor = true;								
		/// <summary>
		/// True means the next flash shows the cursor; the typing loop also reads it to decide
		/// whether to draw the cursor.
		/// </summary>
		private bool _cursor = true;												
		[Tooltip("Cursor flashing interval")]
		[SerializeField] private float CursorInterval = 0.5f;						
		[Tooltip("Flashing cursor symbol")]
		[SerializeField] private string CursorSymbol = "_";	
		[Tooltip("Show the flashing cursor before the printing starts, in the start delay period")]
		[SerializeField] private bool ShowCursorBefore = true;						
		[Tooltip("Show flashing cursor after printing ends")]
		[SerializeField] private bool ShowCursorAfter = true;						
		[Tooltip("Time to show flashing cursor after printing ends, if it's set to 0, flashing will never ends.")]
		[SerializeField] private float AfterCursorDelay = 1.0f;
		[Tooltip("Use to improve text alignment, when it's set to Center")]
		[SerializeField] private bool FixAlgn = false;
		string CursorFix;
		
		[Tooltip("Specifies the text direction, \"Left To Right\" is a default direction, \"Right to Left\" can be used for Arabic, Hebrew, Persian etc.")]
		[SerializeField] private _textDirection TextDirection = _textDirection.LeftToRight;

		public enum _textDirection
		{
			LeftToRight,																// to add support of other directions - just create corresponding enum item and give it a name
			RightToLeft
		}
			
		/// <summary>
		/// Starts at -1 and is incremented before use, so the first character printed is index 0.
		/// </summary>
		private int n = -1;															// character currently printed		
	
		private Text text;															// reference to Text component
		private string OriginalText;												// reference to a string, containing the original text
		
		private string printedText;													// a string containing the part of an original text being printed at the moment
																					// it's a string, which is set to the text component text	
		private IEnumerator coroutine;												// inner coroutine's reference		
		private bool isReady = false;												// true if all the required components are ok and there is an original string and speed>0
		
		private bool skip;
		
		
		// START function checks for errors
		private void Start()
		{			
			// check's if key name is written in a correct Unity's key name format
			try
			{
				// An unknown key name makes GetKeyDown throw, so this call only validates Key
				// before anything else runs.
				Input.GetKeyDown(Key);
			}
			catch(Exception e)
			{
				Debug.Log("The value of the field \"Key\" is incorrect! The script is disabled!");
				Debug.Log(e.ToString());
				enabled = false;
				return;
			}
			
			
			// check's if there is a Text Component on the object
			text = GetComponent<Text>();
			
			if (text == null)	// if there is no Text component on this object
			{
				Debug.Log("This object does not contain text component!");
				return;
			}
			
			
			// check's if there is a text, so we can get OriginalText
			OriginalText = text.text;
			
			// Stops setup with isReady still false, so Update never interrupts or skips this text.
			if (OriginalText.Length == 0)	// if there is no text in the text component
			{
				Debug.Log("Text doesn't contain any characters!");
				return;
			}
			
			
			// clears the text, so we can set it afterwards
			text.text = null;

			
			// check's if speed is correct
			if (Speed <= 0)	// if Speed is not set correctly
			{
				Debug.Log("Speed must be greater than zero");	
				return;		// then the interval is incorrect, so the writing will not be started
			}
					
					
			// sets up an interval, used in utility coroutine, and allows execution of the main functions		
			interval = 60.0f / Speed;
	
			// CursorFix is one space per cursor character, e.g. "_" gives " ", so the
			// hidden-cursor frame keeps the same width when FixAlgn is set.
			if(CursorSymbol != null)
			{
				CursorFix = new string(' ', CursorSymbol.Length);
			}	
			
			isReady = true;
		}
		
		
		
		// PLAYSOUND function should be written to play a letter typing sound 
		private void PlaySound()
		{
		}
		
		
		
		public void SetOriginalText(string text)
		{
			// Only replaces the source string; n, printedText and any printing already under way are left
			// as they are.
			this.OriginalText = text;
		}


		// ON ENABLE / START WRITING
		private void OnEnable()
		{			
			skip = false;
			// A fresh iterator on every enable; OnDisable resets n and printedText, so printing restarts
			// from the first character.
			coroutine = SetText();

			// delay before the text starts appearing
			Invoke("Delay", StartDelay);
			
			// if cursor is enabled
			if(Cursor)
			{
				// if there is a need to see the cursor before printing
				if(ShowCursorBefore)
				{
					// start flashing: function will be invoked immediately after enabling this object
					InvokeRepeating("CursorFlashing", 0f, CursorInterval);
				}
				// otherwise
				else
				{
					// start flashing: function will be invoked at the moment, when printing actually starts
					InvokeRepeating("CursorFlashing", StartDelay, CursorInterval);		
				}
			}
		}

		private void Delay()
		{
			// starts writing
			StartCoroutine(coroutine);
		}

		private void AfterDelay()
		{
			// A zero AfterCursorDelay keeps the cursor flashing, unless it is not shown after printing.
			if(AfterCursorDelay == 0f && ShowCursorAfter)
			{
				return;
			}
			
			// sets a final (original) text, so we could "destroy" the cursor after writing it
			text.text = printedText;
			
			// disables cursor
			CancelInvoke();
		}
		
		/// <summary>
		/// Runs once the last character is shown; with ShowCursorAfter off, the cursor is removed
		/// at once.
		/// </summary>
		private void EndOfPrinting()
		{
			// delay before cursor actually stops flashing
			float timer = AfterCursorDelay;
			
			// if cursor should not flash after printing had finished
			if(ShowCursorAfter == false)
			{
				timer = 0f;
			}
			
			// sets writing to end
			Invoke("AfterDelay", timer);
		}
		
		private bool Interrupt()
		{
			// if set to skip, should instantly set the text and skip all of the animation, then set the skip variable to false
			// e.g. the text should be set at the moment of this variable being set to true
			if(skip)
			{
				// Stays true until Update consumes it and resets it.
				return true;
			}
			
			
			// if interrupting is turned off, nothing should be done
			if(InterruptPrinting == false)
			{
				return false;
			}
			
			// if it is not turned off, should check if user is willing to interrupt
			if(Input.GetKeyDown(Key) == true)	// if user is pressing interrputing key
			{
				// should stop active coroutine
				return true;
			}
			
			
			return false;
			
		}

		public void Skip()
		{
			this.skip = true;
		}

		/// <summary>
		/// True only while the displayed text equals the source exactly; a visible cursor or
		/// alignment padding makes it false.
		/// </summary>
		public bool IsFinished()
		{
			if (text == null)
			{
				return false;
			}

			return text.text.Equals (OriginalText);
		}
				


		// UPDATE: checks for skip and interrupt
		private void Update()
		{
			if(isReady == false)	// if there is some errors
				return;		// should just skip execution of anything
					
			// CancelInvoke also drops a pending Delay, so an interrupt during the start delay
			// means the typing never begins. The full text is shown with no cursor.
			if(Interrupt())
			{
				StopCoroutine(coroutine);
				CancelInvoke();
				printedText = OriginalText;
				text.text = printedText;
				skip = false;
			}
		}
		
		
		private IEnumerator SetText()
		{
			while(true)
			{
				if (TextDirection == _textDirection.LeftToRight)
				{
					// if cycle didn't end
					if (n < OriginalText.Length-1)
					{
						n++;
						printedText = printedText + OriginalText[n].ToString();
						text.text = printedText;

						// extension
						if (_cursor == true && Cursor == true)
						{
							// The cursor follows the typed text only on frames where the flashing
							// has it visible.
							text.text = printedText + CursorSymbol;
						}

						PlaySound();

						// this function creates a delay between showing characters
						yield return new WaitForSeconds(interval);		// typing next character after a delay, defined in the interval variable		
					}
					// if cicle is ended
					else
					{
						// extension
						if (Cursor == true)
						{
							// The final frame always draws the cursor, whatever the flash state.
							text.text = printedText + CursorSymbol;
						}

						EndOfPrinting();

						yield break;																										
					}
				}
				else
				{
					if (n < OriginalText.Length-1)
					{
						n++;
						// Characters are prepended from the end, so "abc" shows "c", "bc", "abc".
						printedText = OriginalText[OriginalText.Length-1-n].ToString() + printedText;
						text.text = printedText;
						
						// extension
						if (_cursor == true && Cursor == true)
						{
							text.text = CursorSymbol + printedText;
						}
						
						PlaySound();
						
						// this function creates a delay between showing characters
						yield return new WaitForSeconds(interval);		// typing next character after a delay, defined in the interval variable		
					
					}
					else
					{
						// extension
						if (Cursor == true)
						{
							text.text = CursorSymbol + printedText;
						}
						
						EndOfPrinting();
						break;
					}
				}
			}
		}
		
		
		private void CursorFlashing()
		{
			if (TextDirection == _textDirection.LeftToRight)
			{
				if(_cursor == true)		// if cursor is there
				{
					text.text = printedText + CursorSymbol;
				}
				else					// if cursor is not there
				{
					text.text = printedText;

					if(FixAlgn)
					{
						text.text += CursorFix;
					}
				}	
			}
			else
			{
				if(_cursor == true)		// if cursor is there
				{
					text.text = CursorSymbol + printedText;
				}
				else					// if cursor is not there
				{
					text.text = printedText;

					if(FixAlgn)
					{
						text.text = CursorFix + text.text;		
					}
				}	
			}
			// Each call alternates cursor and no cursor, so one full blink takes two
			// CursorIntervals.
			_cursor = !_cursor;			// changing cursor position to the opposite value, so in the next call cursor will appear in an empty place
		}




		// ON DISABLE / STOP WRITING
		private void OnDisable()
		{
			// Disabling stops the typing and the cursor and clears the text; the next enable
			// starts over.
			StopCoroutine(coroutine);
			CancelInvoke();		// stopping the cursor
			printedText = null;
			
			// clears the text
			if(text != null)
			{			
				text.text = null;
			}
			
			n = -1;
		}
				
	}
}

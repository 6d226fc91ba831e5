/*
 * Holds the strings the My Computer views bind to: the completion titles and descriptions, the
 * icon file, and the scanning and cleaning path lines that the path adapter rewrites on each tick.
 * Each setter raises PropertyChanged unconditionally. CircularButtonContent keeps its raw value
 * and translates it on every read, then passes the result through BigLetterNameConverter. The
 * constructor hooks the language-change event so that one property is re-read in the new language.
 * All other strings are shown exactly as stored.
 */
using System;
using System.Globalization;
using CleanMyPC.Common;
using Alvario.Infrastructure;
using Alvario.Modules.Language.Managers;
using ConvertorBigLetterNameConverter = CleanMyPC.Converters.BigLetterNameConverter;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public class MyComputerContentHelper : ViewModelBase
{
	/// <summary>
	/// A single converter instance is created once and reused on every read of
	/// CircularButtonContent.
	/// </summary>
	private readonly ConvertorBigLetterNameConverter bigLetterNameConverter = new ( );

	private string circularButtonContent;

	private string cleanCompletedDescriptionLight;

	private string cleanCompletedDescriptionSemiBold;

	private string cleanCompletedTitle;

	private string cleaningPathsText;

	private string myComputerIconFile;

	private string scanCompletedDescriptionLight;

	private string scanCompletedDescriptionSemiBold;

	private string scaningPathsText;

	public MyComputerContentHelper ( )
	{
		// Subscribing here means every instance reacts to a language switch from the moment it is
		// constructed.
		LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;
	}

	public string CircularButtonContent
	{
		// Translating in the getter instead of the setter keeps the stored value language-neutral,
		// so a language switch needs only a re-raise, not a new assignment.
		get => GetBigLetterNameConverter ( TranslationManager.Instance.Translate ( circularButtonContent ) );
		set
		{
			circularButtonContent = value;
			RaisePropertyChanged ( nameof ( CircularButtonContent ) );
		}
	}

	public string CleanCompletedDescriptionLight
	{
		get => cleanCompletedDescriptionLight;
		set
		{
			cleanCompletedDescriptionLight = value;
			RaisePropertyChanged ( nameof ( CleanCompletedDescriptionLight ) );
		}
	}

	public string CleanCompletedDescriptionSemiBold
	{
		get => cleanCompletedDescriptionSemiBold;
		set
		{
			cleanCompletedDescriptionSemiBold = value;
			RaisePropertyChanged ( nameof ( CleanCompletedDescriptionSemiBold ) );
		}
	}

	public string CleanCompletedTitle
	{
		get => cleanCompletedTitle;
		set
		{
			cleanCompletedTitle = value;
			RaisePropertyChanged ( nameof ( CleanCompletedTitle ) );
		}
	}

	public string CleaningPathsText
	{
		get => cleaningPathsText;
		set
		{
			cleaningPathsText = value;
			RaisePropertyChanged ( nameof ( CleaningPathsText ) );
		}
	}

	public string MyComputerIconFile
	{
		get => myComputerIconFile;
		set
		{
			myComputerIconFile = value;
			RaisePropertyChanged ( nameof ( MyComputerIconFile ) );
		}
	}

	public string ScanCompletedDescriptionLight
	{
		get => scanCompletedDescriptionLight;
		set
		{
			scanCompletedDescriptionLight = value;
			RaisePropertyChanged ( nameof ( ScanCompletedDescriptionLight ) );
		}
	}

	public string ScanCompletedDescriptionSemiBold
	{
		get => scanCompletedDescriptionSemiBold;
		set
		{
			scanCompletedDescriptionSemiBold = value;
			RaisePropertyChanged ( nameof ( ScanCompletedDescriptionSemiBold ) );
		}
	}

	public string ScaningPathsText
	{
		get => scaningPathsText;
		set
		{
			scaningPathsText = value;
			RaisePropertyChanged ( nameof ( ScaningPathsText ) );
		}
	}

	internal string GetBigLetterNameConverter ( string value )
	{
		// Calls the converter with a null target type and parameter and the invariant culture, and
		// casts the result to string.
		return ( string ) bigLetterNameConverter.Convert ( value, null, null, CultureInfo.InvariantCulture );
	}

	private void CurrentChangeLanguageEvent ( object sender, EventArgs e )
	{
		// Only CircularButtonContent is re-raised; the other strings keep whatever text was
		// assigned to them.
		RaisePropertyChanged ( nameof ( CircularButtonContent ) );
	}
}

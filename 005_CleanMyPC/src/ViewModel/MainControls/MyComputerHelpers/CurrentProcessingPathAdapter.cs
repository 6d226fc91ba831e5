/*
 * Throttles the stream of paths reported during scanning or cleaning into one text line that
 * changes about 30 times a second. OnCurrentPathChanged pushes each reported path onto a
 * size-limited stack. A timer, armed by StartNew and halted by Stop, pops one entry per tick and
 * writes it to ScaningPathsText or CleaningPathsText, depending on the module state. popLock
 * serializes pushes from callers, pops on the timer thread, and the buffer swap in StartNew, which
 * drops paths left from an earlier run.
 */
using System;
using System.Threading;
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.MainModules.Enums;

namespace CleanMyPC.ViewModel.MainControls.MyComputerHelpers;

public sealed class CurrentProcessingPathAdapter : IDisposable
{
	private const int BufferMinSize = 100;
	private const int BufferMaxSize = 200;
	private const int PreferredPathesCountInSecond = 30;
	private const int MillisecondsInSecond = 1000;
	private readonly Timer progressTimer;
	private readonly MyComputerContentHelper contentHelper;
	private readonly MyComputerStateHelper stateHelper;
	private readonly int timerCallbackPeriod;
	private readonly object popLock;

	/// <summary>
	/// Not readonly because StartNew replaces it; it is read and written only under popLock.
	/// </summary>
	private LimitedSizeConcurrentStack < string > pathesBuffer;

	public CurrentProcessingPathAdapter ( MyComputerContentHelper contentHelper, MyComputerStateHelper stateHelper )
	{
		this.contentHelper = contentHelper;
		this.stateHelper = stateHelper;
		pathesBuffer = new LimitedSizeConcurrentStack < string > ( BufferMinSize, BufferMaxSize );
		popLock = new object ( );
		// Integer division: 1000 / 30 = 33 ms, about 30.3 ticks per second.
		timerCallbackPeriod = MillisecondsInSecond / PreferredPathesCountInSecond;
		// Created disarmed (infinite due time and period), so no tick runs until StartNew.
		progressTimer = new Timer ( TimerCallback, null, Timeout.Infinite, Timeout.Infinite );
	}

	public void StartNew ( )
	{
		lock ( popLock )
		{
			pathesBuffer = new LimitedSizeConcurrentStack < string > ( BufferMinSize, BufferMaxSize );
		}

		// Due time 0 makes the first tick fire at once, then every timerCallbackPeriod.
		_ = progressTimer?.Change ( 0, timerCallbackPeriod );
	}

	public void Stop ( )
	{
		_ = progressTimer?.Change ( Timeout.Infinite, Timeout.Infinite );
	}

	public void OnCurrentPathChanged ( string path )
	{
		lock ( popLock )
		{
			pathesBuffer.Push ( path );
		}
	}

	public void Dispose ( )
	{
		progressTimer.Dispose ( );
	}

	private void TimerCallback ( object state )
	{
		// In any state other than scan or clean a tick changes no text: the views are those
		// MyComputerStateHelper sets while scanning and cleaning.
		switch ( stateHelper.CurrentStateMyComputer )
		{
			case MyComputerModuleView.SearchingView:
				contentHelper.ScaningPathsText = GetNextItemInBuffer ( );
				break;

			case MyComputerModuleView.CleaningView:
				contentHelper.CleaningPathsText = GetNextItemInBuffer ( );
				break;
		}
	}

	private string GetNextItemInBuffer ( )
	{
		lock ( popLock )
		{
			if ( pathesBuffer.Count != 0 )
			{
				return pathesBuffer.Pop ( );
			}
		}
		// With nothing buffered, the tick writes an empty string, which blanks the path line until
		// a new path arrives.
		return string.Empty;
	}
}

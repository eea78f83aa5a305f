/*
 * Script.StepFinished dispatches this event when an async script's last step ends, with
 * StopsRunning set if that script holds a ScriptStopRunningScript step.
 */
using RaltaVan.Events;

public class AsyncScriptEvent : Event
{
	public const string EVENT_TYPE_ASYNCSCRIPT_FINISHED = "asyncScriptFinished";

	public RaltaVan.Script.Script Script;
	public RaltaVan.Script.ScriptHandler ScriptHandler;
	public bool StopsRunning;

	public AsyncScriptEvent(string type, RaltaVan.Script.Script gScript, RaltaVan.Script.ScriptHandler gScriptHandlerObject, bool gStopsRunning = false) : base (type, false)
	{
		StopsRunning = gStopsRunning;
		Script = gScript;
		ScriptHandler = gScriptHandlerObject;
	}
}

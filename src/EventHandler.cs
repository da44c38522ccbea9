/// <summary>
/// Listener of Renvarix.EventDispatcher. Global, so that files importing System and Renvarix see one EventHandler.
/// </summary>
public delegate void EventHandler(Renvarix.BaseEvent evt);

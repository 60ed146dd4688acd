using System;

namespace WebSocketSharp
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnError"/> event.
  /// </summary>
  public class ErrorEventArgs : EventArgs
  {
    #region Private Fields

    /// <summary>
    /// Both fields are set once by the internal constructors and have no setters.
    /// </summary>
    private Exception _exception;
    private string    _message;

    #endregion

    #region Internal Constructors

    /// <summary>
    /// Used when the error has no underlying exception, so Exception returns null.
    /// </summary>
    internal ErrorEventArgs (string message)
      : this (message, null)
    {
    }

    internal ErrorEventArgs (string message, Exception exception)
    {
      _message = message;
      _exception = exception;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the exception that caused the error if any.
    /// </summary>
    /// <value>
    /// An <see cref="Exception"/> instance that represents the cause of
    /// the error if the event is due to an exception, or
    /// <see langword="null"/> otherwise.
    /// </value>
    public Exception Exception {
      get {
        return _exception;
      }
    }

    /// <summary>
    /// Gets the message for the error.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the current message.
    /// </value>
    public string Message {
      get {
        return _message;
      }
    }

    #endregion
  }
}

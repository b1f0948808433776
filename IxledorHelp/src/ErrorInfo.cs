/// <summary>
/// Holds an error's title, message and category, fixed once constructed, plus an optional error
/// number that only the four-argument constructor sets. The three-argument constructor leaves the
/// number null. wasSuccessful is true exactly when the category is Success. The getters hand back
/// the stored values unchanged, so a null title or message passes straight through.
/// </summary>
internal sealed class ErrorInfo {
    private string message;
    private string title;
    private ErrorCategory category;
    private Ixledor.ErrorNumbers? errorNumber;

    public ErrorInfo(string title, string message, ErrorCategory category) {
        this.title = title;
        this.message = message;
        this.category = category;
    }

    public ErrorInfo(string title, string message, ErrorCategory category, Ixledor.ErrorNumbers errorNumber)
        : this(title, message, category) {
        this.errorNumber = errorNumber;
    }

    public string GetMessage() {
        return message;
    }

    public string GetTitle() {
        return title;
    }

    public ErrorCategory GetCategory() {
        return category;
    }

    public bool wasSuccessful {
        get { return category == ErrorCategory.Success; }
    }

    public Ixledor.ErrorNumbers? GetErrorNumber() {
        return errorNumber;
    }
}

/// <summary>
/// ログの受け手 (ConsoleLogger が実装する)。
/// </summary>
public interface Logger
{
	void log(string text);
	string latest();
}

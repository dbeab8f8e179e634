/// <summary>
/// Reads and writes integer and string registers by index; both write methods return a bool.
/// </summary>
public interface EventScriptVMResister
{
	void InitRegister();
	
	int ReadIntgerRegister(int index, object objParam);
	
	bool  WriteIntgerRegister(int index, int value);

	string ReadStringRegister(int index, object objParam);

	bool WriteStringRegister(int index, string value);
}

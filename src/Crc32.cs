/// <summary>
/// CRC32 (IEEE 802.3, 反転多項式 0xEDB88320)
/// </summary>
public class Crc32
{
	private static uint[] _table = null;

	private static uint[] _getTable()
	{
		// The table is built on first use and reused. It is filled in a local array before being
		// published, so no caller sees a half-built table.
		if( _table == null )
		{
			uint[] table = new uint[256];
			for( uint i = 0; i < 256; i++ )
			{
				uint c = i;
				for( int k = 0; k < 8; k++ )
				{
					// Each of the 8 rounds shifts right one bit and XORs in the polynomial when
					// the dropped bit was 1.
					c = ( (c & 1) != 0 ) ? ( 0xEDB88320 ^ (c >> 1) ) : ( c >> 1 );
				}
				table[i] = c;
			}
			_table = table;
		}
		return _table;
	}

	public static uint calc( ByteArray data )
	{
		return calc( data.bytes );
	}

	public static uint calc( byte[] data )
	{
		uint[] table = _getTable();
		// The register starts at all ones and is inverted at the end, so an empty input gives 0.
		uint crc = 0xFFFFFFFF;
		for( int i = 0; i < data.Length; i++ )
		{
			crc = table[ (crc ^ data[i]) & 0xff ] ^ (crc >> 8);
		}
		return crc ^ 0xFFFFFFFF;
	}
}

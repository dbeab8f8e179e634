/**

 * 	代表ユーザー申請結果から、メッセージを出力

 */

public static class MultiLobbyUtil {

	/// <summary>
	/// serverState 1 returns 2224 + 247 = 2471 whatever the result. Otherwise result codes 1–7 each
	/// map to a fixed message id, and both result 2 and any unlisted code, such as 0, give 2476.
	/// </summary>
	public static int getMessageId( int serverState,
									int result ){

		// 申請）受付中の場合

		if( serverState == 1) {

			return 2224 + 247;

		}



		switch( result ){

		case	1:	return 2474;

		case	3:	return 2475;

		case	2:	return 2476;

		case	4:	return 2482;

		case	5:	return 2483;

		case	6:	return 2484;

		case	7:	return 2485;

		}



		return 2476;

	}

}

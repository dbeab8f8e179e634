/*
 * A multi UI part: controlled, released, taking and raising events.
 */
using System.Collections;

public interface IMultiUI
{
	void release();

	void control();

	bool onEvent( MultiUIEvent.IMultiUIEvent e );

	void fireEvent( MultiUIEvent.IMultiUIEvent e );

	bool m_bInitialized { get; }

	bool m_bEnabled { get; set; }
}

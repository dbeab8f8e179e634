/*
 * Creates four sprites under one parent, adding them in the order base, title, ui, message, so
 * each later layer gets a higher child index; release detaches them.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;


public class SkillSynthesizeLayer
{
	public SkillSynthesizeLayer( DisplayObjectContainer parent )
	{
		m_base = new Sprite();
		parent.addChild( m_base );

		m_title = new Sprite();
		parent.addChild( m_title );

		m_ui = new Sprite();
		parent.addChild( m_ui );

		m_message = new Sprite();
		parent.addChild( m_message );
	}

	public Sprite m_base { get; private set; }
	public Sprite m_title { get; private set; }
	public Sprite m_ui { get; private set; }
	public Sprite m_message { get; private set; }

	public void release()
	{
		// Each sprite is checked for null and then cleared, so a second release call detaches
		// nothing twice.
		if ( m_base != null )
		{
			m_base.removeParent();
			m_base = null;
		}

		if ( m_title != null )
		{
			m_title.removeParent();
			m_title = null;
		}

		if ( m_ui != null )
		{
			m_ui.removeParent();
			m_ui = null;
		}

		if ( m_message != null )
		{
			m_message.removeParent();
			m_message = null;
		}
	}
}

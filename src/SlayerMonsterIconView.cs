/*
 * Fills a display clip with one icon slot per entry of an ISlayerMonster's m_dispMonsIdPerDic, and
 * hides the whole clip when there is no data. The constructor builds everything at once. It stops
 * the clip on a label named after the entry count, then walks child slots monster1Mc, monster2Mc
 * and so on until one is missing. For each slot it loads a species image and sets a text. The
 * loaded images are kept so that release can free them before the base clip is detached.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;


public class SlayerMonsterIconView
{
	private MovieClip _baseMc = null;

	private ISlayerMonster _slayerMonster = null;

	private List<PngImageLoader> _pngList = null;

	public SlayerMonsterIconView( MovieClip baseMc, ISlayerMonster param )
	{
		_baseMc = baseMc;
		_slayerMonster = param;

		_initIconList();
	}

	public void release()
	{
		if( _pngList != null )
		{
			_pngList.ForEach( (PngImageLoader a ) => { a.release(); } );
		}
		_pngList = null;
		_baseMc = ZnUtils.removeParent( _baseMc );
		_slayerMonster = null;
	}

	private void _initIconList()
	{
		this._baseMc.visible = false;

		if( _slayerMonster == null || ( _slayerMonster != null && _slayerMonster.m_dispMonsIdPerDic.Count == 0 ) ) {
			return;
		}
		this._baseMc.visible = true;

		ZnUtils.StopLabel( this._baseMc, _slayerMonster.m_dispMonsIdPerDic.Count.ToString() );

		// Keys are copied in the dictionary's enumeration order, so slot i shows the i-th key.
		List<int> keyList = new List<int>( _slayerMonster.m_dispMonsIdPerDic.Keys );

		_pngList = new List<PngImageLoader>();

		// Runs until no child with the next number exists. Slots past the entry count are hidden,
		// and entries past the last slot are not shown.
		for( int i = 0; ; i++ )
		{
			MovieClip mcRoot = this._baseMc.getChildByTreeNullable( string.Format( "monster{0}Mc",( i + 1 ) ) ) as MovieClip;

			if( mcRoot == null )
			{
				break;
			}

			mcRoot.visible = keyList.Count <= i ? false : true;

			if( mcRoot.visible == false )
			{
				continue;
			}

			string value = _slayerMonster.m_dispMonsIdPerDic[ keyList[ i ] ];

			ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( keyList[ i ] );

			PngImageLoader png = new PngImageLoader( "monsterIcon/" + speciesData.m_imageName,( PngImageLoader a ) => { return; }, null );
		
			MovieClip mcMask = ( mcRoot.getChildByTree( "monsters.monstersMask" ) as MovieClip );

			png.setIconSize( ( int )mcMask.width );
			mcMask.visible = false;

			( mcRoot.getChildByName( "monsters" ) as MovieClip ).addChild( png );

			TextControl.setText( mcRoot.getChildByTree( "effectTextMc.textDt" ), string.Format( MessageManager.getInstance().getMessage(2433), value ) );

			_pngList.Add( png );
		}
	}
}

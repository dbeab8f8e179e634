// Stand-in for the game engine (Unity): a scripted component. EngineLoop calls its Awake, Start,
// Update, OnApplicationPause and OnApplicationQuit by name and steps its coroutines once a frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		// エンジンと同じく、最初の yield まではこの場で進める
		public Coroutine StartCoroutine( IEnumerator routine )
		{
			Coroutine c = new Coroutine( routine );
			c.step();
			if( !c.isDone ){
				coroutines.Add( c );
			}
			return c;
		}

		internal void stepCoroutines()
		{
			// 後から始めたもの (入れ子) を先に進め、終われば待つ側がこのフレームで続く
			Coroutine[] list = coroutines.ToArray();
			System.Array.Reverse( list );
			foreach( Coroutine c in list ){
				if( coroutines.Contains( c ) && c.startFrame != Time.frameCount ){
					c.step();
				}
			}
			coroutines.RemoveAll( c => c.isDone );
		}
	}
}

// Stand-in for the game engine (Unity): a running coroutine, stepped once a frame by EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		// 入れ子の IEnumerator を積む
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		public bool isDone { get; internal set; }
		// 始めたフレームには進めない (yield の続きは次のフレーム)
		internal int startFrame = Time.frameCount;

		internal Coroutine( IEnumerator e )
		{
			stack.Push( e );
		}

		// 待ちが終わっていれば一歩進める。終われば isDone
		internal void step()
		{
			while( stack.Count > 0 ){
				IEnumerator e = stack.Peek();
				if( isWaiting( e.Current ) ){
					return;
				}
				bool more;
				try {
					more = e.MoveNext();
				}
				catch( System.Exception ex ){
					// エンジンと同じく、ログに出してそのコルーチンだけ止める
					Debug.LogException( ex );
					stack.Clear();
					break;
				}
				if( !more ){
					stack.Pop();
					continue;
				}
				IEnumerator inner = e.Current as IEnumerator;
				if( inner != null ){
					stack.Push( inner );
					continue;
				}
				return;
			}
			isDone = true;
		}

		// 他のコルーチンを yield したときは、その終わりを待つ
		static bool isWaiting( object cur )
		{
			Coroutine c = cur as Coroutine;
			return c != null && !c.isDone;
		}
	}
}

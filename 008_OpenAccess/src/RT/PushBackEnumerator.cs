/*
 * Enumerator that reads the source's first element at construction, replays it on the first
 * MoveNext, and then delegates to the source. Reset works only at the buffered first element and
 * throws anywhere else, because the source is not rewound.
 */
namespace OpenAccess.RT{
using System.Collections;

 internal sealed class PushBackEnumerator:IEnumerator {

		private IEnumerator source;
		private int pos;
		private bool holdsFirst;
		private object first;

		internal PushBackEnumerator(IEnumerator src){
			if(src!=null){
				this.source=src;
				this.holdsFirst=src.MoveNext();
				if(holdsFirst){
					first=src.Current;
				}
			}
			this.pos=-1;
		}

		public bool MoveNext() {
			pos++;
			if(pos==0){
				return holdsFirst;
			}else{
				return source.MoveNext();
			}
		}

		public object Current {
			get {
				if(pos==0){
					return first;
				}else{
					return source.Current;
				}
			}
		}
		public void Reset(){
			if(pos!=0){
				throw new System.InvalidOperationException();
			}else{
				pos=-1;
			}
		}
}
}

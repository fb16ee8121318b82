/*
 * Wraps a Queue<T> so that every enqueue, dequeue, clear, copy and count runs under one lock. The
 * lock is the wrapped queue's own SyncRoot, and the SyncRoot property returns that same object.
 * Callers who need several steps to act as one, such as checking Count and then calling Dequeue,
 * can lock it themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace App.Collections
{
	/// <summary>
	/// 排他制御を行うキューです。
	/// </summary>
	internal class SynchronizedQueue<T> : ICollection, IEnumerable<T>, IEnumerable
	{
		/// <summary>
		/// 内部のキューです。
		/// </summary>
		private readonly Queue<T> _Queue;

		/// <summary>
		/// 同期オブジェクトです。
		/// </summary>
		private readonly object _SyncRoot;

		/// <summary>
		/// キューを指定してインスタンスを初期化します。
		/// </summary>
		/// <param name="queue">内部で使用するキュー。</param>
		public SynchronizedQueue( Queue<T> queue )
		{
			_Queue = queue;
			// Because the lock comes from the wrapped queue, code that still holds that Queue<T>
			// and locks its SyncRoot is serialized with this wrapper.
			_SyncRoot = ((ICollection)_Queue).SyncRoot;
		}

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		public SynchronizedQueue() : this( new Queue<T>() )
		{
		}

		/// <summary>
		/// 先頭の要素を取り出します。
		/// </summary>
		/// <returns>要素。</returns>
		public T Dequeue()
		{
			lock( _SyncRoot )
			{
				// On an empty queue this throws InvalidOperationException, as Queue<T>.Dequeue
				// does.
				return _Queue.Dequeue();
			}
		}

		/// <summary>
		/// 末尾に要素を追加します。
		/// </summary>
		/// <param name="item">要素。</param>
		public void Enqueue( T item )
		{
			lock( _SyncRoot )
			{
				_Queue.Enqueue( item );
			}
		}

		/// <summary>
		/// すべての要素を削除します。
		/// </summary>
		public void Clear()
		{
			lock( _SyncRoot )
			{
				_Queue.Clear();
			}
		}

		void ICollection.CopyTo( Array array, int index )
		{
			lock( _SyncRoot )
			{
				((ICollection)_Queue).CopyTo( array, index );
			}
		}

		/// <summary>
		/// 要素数を取得します。
		/// </summary>
		public int Count
		{
			get
			{
				lock( _SyncRoot )
				{
					return _Queue.Count;
				}
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return true;
			}
		}

		public object SyncRoot
		{
			get
			{
				return _SyncRoot;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			lock( _SyncRoot )
			{
				return ((IEnumerable)_Queue).GetEnumerator();
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			lock( _SyncRoot )
			{
				// The lock covers only creating the enumerator, and iteration runs after it is
				// released. A loop that must not see changes from other threads should hold
				// SyncRoot for its whole length.
				return _Queue.GetEnumerator();
			}
		}
	}
}

/*
 * Keeps entities in a list, for order and index access, and in a hash set, for fast membership
 * tests. Every add goes through the set first, so the two stay in step and an entity appears at
 * most once. The non-generic IList members map onto these methods, and the indexer's setter throws
 * NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// The entities of an owner in the order they were added, with a hash set for quick look-up.
	/// It is the IList that undo puts removed entities back into.
	/// </summary>
	public class HashSetCollection : IList, IEnumerable<BaseEntity>
	{
		readonly List<BaseEntity> _List = new List<BaseEntity>();
		readonly HashSet<BaseEntity> _Set = new HashSet<BaseEntity>();

		public int Count => _List.Count;

		public bool Contains(BaseEntity entity)
		{
			// Null gives false without touching the set.
			return entity != null && _Set.Contains(entity);
		}

		public void Add(IEntity entity)
		{
			// Throws InvalidCastException for an IEntity that is not a BaseEntity.
			BaseEntity item = (BaseEntity)entity;
			if (_Set.Add(item))
				_List.Add(item);
		}

		public bool Remove(IEntity entity)
		{
			BaseEntity item = entity as BaseEntity;
			if (item == null || !_Set.Remove(item))
				return false;
			// The set check above lets a missing entity return early; only a real removal pays for
			// this linear list search.
			_List.Remove(item);
			return true;
		}

		public void Clear()
		{
			_List.Clear();
			_Set.Clear();
		}

		public IEnumerator<BaseEntity> GetEnumerator()
		{
			return _List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _List.GetEnumerator();
		}

		bool IList.IsReadOnly => false;
		bool IList.IsFixedSize => false;
		bool ICollection.IsSynchronized => false;
		object ICollection.SyncRoot => this;

		object IList.this[int index]
		{
			get { return _List[index]; }
			set { throw new System.NotSupportedException(); }
		}

		int IList.Add(object value)
		{
			Add((BaseEntity)value);
			// Returns the last index even when the entity was already present and nothing was
			// added.
			return _List.Count - 1;
		}

		bool IList.Contains(object value)
		{
			return Contains(value as BaseEntity);
		}

		int IList.IndexOf(object value)
		{
			return Contains(value as BaseEntity) ? _List.IndexOf((BaseEntity)value) : -1;
		}

		void IList.Insert(int index, object value)
		{
			BaseEntity entity = (BaseEntity)value;
			// A duplicate is ignored. An out-of-range index throws from List.Insert after the set
			// has already taken the entity.
			if (_Set.Add(entity))
				_List.Insert(index, entity);
		}

		void IList.Remove(object value)
		{
			Remove(value as BaseEntity);
		}

		void IList.RemoveAt(int index)
		{
			// An out-of-range index throws from the list before anything is removed.
			Remove(_List[index]);
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			((ICollection)_List).CopyTo(array, index);
		}
	}
}

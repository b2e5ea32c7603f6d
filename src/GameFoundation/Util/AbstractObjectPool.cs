/*
 * Reuses instances of a template component. Rent takes an idle instance from a queue or
 * instantiates the template, and Return deactivates an instance and queues it again. Subclasses
 * can override creation, the activate and deactivate hooks, and destruction. Clear destroys only
 * the idle, queued instances; rented ones stay with their holders. After Dispose, Rent and Return
 * throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFoundation.Util
{
    public abstract class AbstractObjectPool<T> : ScriptableObject, IDisposable where T : Component
    {
        [SerializeField] private T _tmpl;
        private Queue<T> _q = new Queue<T>();

        public T tmpl => _tmpl;

        private bool _disposedValue = false;
        
        protected virtual T CreateInstance()
        {
            return Instantiate(_tmpl);
        }

        protected virtual void OnBeforeRent(T instance)
        {
            instance.gameObject.SetActive(true);
        }
        
        protected virtual void OnBeforeReturn(T instance)
        {
            instance.gameObject.SetActive(false);
        }

        public T Rent()
        {
            if (_disposedValue) {
                throw new ObjectDisposedException("ObjectPool was already disposed.");
            }
            
            // Idle instances are handed out first-in, first-out.
            var instance = _q.Count > 0 ? _q.Dequeue() : CreateInstance();
            OnBeforeRent(instance);
            return instance;
        }

        public void Return(T instance)
        {
            if (_disposedValue) {
                throw new ObjectDisposedException("ObjectPool was already disposed.");
            }
            
            // This check runs after the disposal check, so a disposed pool reports disposal first.
            if (instance == null) {
                throw new ArgumentNullException(nameof(instance));
            }
            
            OnBeforeReturn(instance);
            // Nothing checks for duplicates, so returning the same instance twice queues it twice.
            _q.Enqueue(instance);
        }

        public void Clear(bool callOnBeforeRent = false)
        {
            if (_q == null) {
                return;
            }
            
            while (_q.Count != 0) {
                var instance = _q.Dequeue();
                
                // When true, each instance is activated before it is destroyed.
                if (callOnBeforeRent) {
                    OnBeforeRent(instance);   
                }
                
                OnClear(instance);
            }
        }

        protected virtual void OnClear(T instance)
        {
            // Instances already destroyed while still in the queue are skipped.
            if (instance == null) {
                return;
            }
            
            Destroy(instance.gameObject);
        }

        public void Dispose()
        {
            Clear();
            _disposedValue = true;
        }
    }
}

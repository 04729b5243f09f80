namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    using System;

    using FenteTia.BimCore.Models.BimElement;
    using FenteTia.BimCore.Models.Parameters;
    using FenteTia.ElementExtentions;

    using Autodesk.Revit.DB;

    /// <summary>
    /// Forwards members to a wrapped element; with nothing wrapped, reads give null or false and
    /// writes are dropped.
    /// </summary>
    public abstract class BimElementAdapter : IBimElement
    {
        protected IBimElement _bim;

        /// <summary>
        ///     Идентификатор коллекции.
        /// </summary>
        public string CollectionUid
        {
            get => _bim?.CollectionUid;
            set
            {
                if (_bim != null)
                {
                    _bim.CollectionUid = value;
                }
            }
        }

        /// <summary>
        ///     Информация о документе.
        /// </summary>
        public DocumentInfo DocInfo
        {
            get => _bim?.DocInfo;
            set
            {
                if (_bim != null)
                {
                    _bim.DocInfo = value;
                }
            }
        }

        /// <summary>
        ///     Инстанция.
        /// </summary>
        public Instance DocInst => _bim?.DocInst;

        /// <summary>
        ///     Элемент.
        /// </summary>
        public Element E => _bim?.E;

        /// <summary>
        ///     Документ.
        /// </summary>
        public Document Doc => _bim?.Doc;

        /// <summary>
        ///     Gets the u id.
        /// </summary>
        /// <value>
        ///     The u id.
        /// </value>
        public string UID => _bim?.UID ?? _uid;

        /// <summary>
        ///     Элемент является связанным.
        /// </summary>
        public bool IsLinkedElement => _bim?.IsLinkedElement ?? false;

        /// <summary>
        /// A generated id stands in for UID only while nothing is wrapped, and it stays fixed for
        /// the object's lifetime.
        /// </summary>
        private string _uid = Guid.NewGuid().ToString();

        /// <summary>
        ///     Получает или задает значение параметра.
        /// </summary>
        /// <value></value>
        public virtual object this[IParamInfo p]
        {
            // A null parameter reads as null, but the setter does not check for null.
            get => p == null ? null : p[this, true, true, false];
            set => p[this, true, true, false] = value;
        }

        /// <summary>
        ///     Sets the element.
        /// </summary>
        /// <param name="e">The e.</param>
        public void SetElement(Element e)
        {
            _bim?.SetElement(e);
        }

        /// <inheritdoc />
        public bool Equals(IBimElement other)
        {
            // With nothing wrapped, no element compares equal, not even this one.
            return _bim?.Equals(other) ?? false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash uses element and instance unique ids, so two adapters over the same linked
            // element hash alike.
            return $"{E?.UniqueId}-{DocInst?.UniqueId}".GetHashCode();
        }
    }
}

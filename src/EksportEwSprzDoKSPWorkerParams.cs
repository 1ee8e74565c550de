/*
 * Holds the action's inputs: the output folder and the date range. Path falls back to the user's
 * Documents folder when it is unset or empty, and setting it calls OnChanged.
 */
using Soneta.Business;
using System;

namespace EnovaDoKspXml
{
    public class EksportEwSprzDoKSPWorkerParams : SerializableContextBase
    {
        /// <summary>
        /// A null or empty value here makes the getter return the Documents folder instead.
        /// </summary>
        string _path;
        [Required]
        public string Path
        {
            get
            {
                if (string.IsNullOrEmpty(_path))
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                }
                else
                {
                    return _path;
                }
            }
            set
            {
                _path = value;
                OnChanged();
            }
        }
        /// <summary>
        /// Both bounds are used inclusively when documents and payments are filtered.
        /// </summary>
        [Required]
        public Soneta.Types.FromTo ZakresDat { get; set; }

        public EksportEwSprzDoKSPWorkerParams(Context context) : base(context)
        {

        }
    }
}

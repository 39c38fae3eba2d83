/*
 * Represents one project description text with its group link, usage and weighting values, synonym
 * length and combination settings, validity, audit stamps and two on/off flags. Every property
 * setter follows the same pattern: compare with the stored field, return early if equal, otherwise
 * store and raise PropertyChanged through OnPropertyChanged. Because of that guard, a bound view
 * is notified only when a value really changes, and repeated identical assignments are silent. The
 * group is held both as a nullable id and as an object reference, and neither setter updates the
 * other.
 */
namespace CefSharp.Wpf.Example.Models
{
    using System;
    using System.ComponentModel;

    public class ProjectDescription : ITextSeletableItem, INotifyPropertyChanged
    {
        private long projectDescriptionId;
        public long ProjectDescriptionId
        {
            get => projectDescriptionId;
            set
            {
                // Plain long comparison, so assigning the current id, for example 7 over 7, raises
                // nothing.
                if (projectDescriptionId == value)
                {
                    return;
                }

                projectDescriptionId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProjectDescriptionId)));
            }
        }

        private long? projectDescriptionGroupId;
        public long? ProjectDescriptionGroupId
        {
            get => projectDescriptionGroupId;
            set
            {
                // For a nullable long, == is lifted. null == null is true, so clearing an
                // already-null id is silent, while going from 0 to null compares false and raises
                // one notification.
                if (projectDescriptionGroupId == value)
                {
                    return;
                }

                projectDescriptionGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProjectDescriptionGroupId)));
            }
        }

        private string text;
        public string Text
        {
            get => text;
            set
            {
                // Ordinal, case-sensitive comparison, so a change of letter case alone counts as a
                // change and notifies.
                if (string.Equals(text, value))
                {
                    return;
                }

                text = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Text)));
            }
        }

        private bool isArticle;
        public bool IsArticle
        {
            get => isArticle;
            set
            {
                if (isArticle == value)
                {
                    return;
                }

                isArticle = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsArticle)));
            }
        }

        /// <summary>
        /// Nullable, so null and 0 are different states: setting 0 on a null count raises a
        /// notification.
        /// </summary>
        private long? useCount;
        public long? UseCount
        {
            get => useCount;
            set
            {
                if (useCount == value)
                {
                    return;
                }

                useCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UseCount)));
            }
        }

        private bool isUsed;
        public bool IsUsed
        {
            get => isUsed;
            set
            {
                if (isUsed == value)
                {
                    return;
                }

                isUsed = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsUsed)));
            }
        }

        /// <summary>
        /// Non-nullable, so Weight starts at 0 and assigning 0 first raises nothing.
        /// </summary>
        private long weight;
        public long Weight
        {
            get => weight;
            set
            {
                if (weight == value)
                {
                    return;
                }

                weight = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Weight)));
            }
        }

        /// <summary>
        /// The synonym minimum, maximum and combination count are stored independently; setting one
        /// never raises a notification for another.
        /// </summary>
        private long? synonymsMinTextLength;
        public long? SynonymsMinTextLength
        {
            get => synonymsMinTextLength;
            set
            {
                if (synonymsMinTextLength == value)
                {
                    return;
                }

                synonymsMinTextLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(SynonymsMinTextLength)));
            }
        }

        private long? synonymsMaxTextLength;
        public long? SynonymsMaxTextLength
        {
            get => synonymsMaxTextLength;
            set
            {
                if (synonymsMaxTextLength == value)
                {
                    return;
                }

                synonymsMaxTextLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(SynonymsMaxTextLength)));
            }
        }

        private long? synonymsCombinationCount;
        public long? SynonymsCombinationCount
        {
            get => synonymsCombinationCount;
            set
            {
                if (synonymsCombinationCount == value)
                {
                    return;
                }

                synonymsCombinationCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(SynonymsCombinationCount)));
            }
        }

        /// <summary>
        /// Three states: null, true and false. Moving from null to false is a change and notifies,
        /// while false over false is silent.
        /// </summary>
        private bool? isValid;
        public bool? IsValid
        {
            get => isValid;
            set
            {
                if (isValid == value)
                {
                    return;
                }

                isValid = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsValid)));
            }
        }

        /// <summary>
        /// DateTime equality compares ticks and ignores Kind, so assigning the same tick count with
        /// a different Kind raises nothing. Null over null is also silent.
        /// </summary>
        private DateTime? lastUseDate;
        public DateTime? LastUseDate
        {
            get => lastUseDate;
            set
            {
                if (lastUseDate == value)
                {
                    return;
                }

                lastUseDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastUseDate)));
            }
        }

        /// <summary>
        /// Non-nullable, so CreateDate reads DateTime.MinValue until assigned, and assigning
        /// MinValue first raises nothing.
        /// </summary>
        private DateTime createDate;
        public DateTime CreateDate
        {
            get => createDate;
            set
            {
                if (createDate == value)
                {
                    return;
                }

                createDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CreateDate)));
            }
        }

        private long? createUserId;
        public long? CreateUserId
        {
            get => createUserId;
            set
            {
                if (createUserId == value)
                {
                    return;
                }

                createUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CreateUserId)));
            }
        }

        private DateTime? modifyDate;
        public DateTime? ModifyDate
        {
            get => modifyDate;
            set
            {
                if (modifyDate == value)
                {
                    return;
                }

                modifyDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModifyDate)));
            }
        }

        private long? modifyUserId;
        public long? ModifyUserId
        {
            get => modifyUserId;
            set
            {
                if (modifyUserId == value)
                {
                    return;
                }

                modifyUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModifyUserId)));
            }
        }

        /// <summary>
        /// DeleteDate and DeleteUserId are separate setters; assigning one does not touch or notify
        /// the other.
        /// </summary>
        private DateTime? deleteDate;
        public DateTime? DeleteDate
        {
            get => deleteDate;
            set
            {
                if (deleteDate == value)
                {
                    return;
                }

                deleteDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DeleteDate)));
            }
        }

        private long? deleteUserId;
        public long? DeleteUserId
        {
            get => deleteUserId;
            set
            {
                if (deleteUserId == value)
                {
                    return;
                }

                deleteUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DeleteUserId)));
            }
        }

        /// <summary>
        /// IsEnabled and IsActive are independent booleans with their own notifications; neither
        /// setter reads the other.
        /// </summary>
        private bool isEnabled;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsEnabled)));
            }
        }

        private bool isActive;
        public bool IsActive
        {
            get => isActive;
            set
            {
                if (isActive == value)
                {
                    return;
                }

                isActive = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsActive)));
            }
        }

        private ProjectDescriptionGroup projectDescriptionGroup;
        /// <summary>
        /// Virtual, so a derived class may override the accessors. An override that does not call
        /// this setter also skips its change check and notification.
        /// </summary>
        public virtual ProjectDescriptionGroup ProjectDescriptionGroup
        {
            get => projectDescriptionGroup;
            set
            {
                // Equals(object, object) falls back to reference comparison unless the group type
                // overrides Equals, so a different group object with identical contents still
                // notifies.
                if (Equals(projectDescriptionGroup, value))
                {
                    return;
                }

                projectDescriptionGroup = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProjectDescriptionGroup)));
            }
        }

        /// <summary>
        /// Applies NonSerialized to the event's compiler-generated backing field, so serializers
        /// honouring the attribute leave subscribers out.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, so derived classes can raise notifications for their own properties; copying
        /// the delegate to a local first avoids a null invoke if the last handler unsubscribes
        /// concurrently.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, eventArgs);
        }
    }
}

// Stand-in for the maker's Common.UI library, which can't be had: only the members Birds' Score calls.
using System.ComponentModel;

namespace Common.UI.Presenters
{
    /// <summary>
    /// Base of the presenters: raises <see cref="PropertyChanged"/> for the bindings.
    /// </summary>
    public class PropertyChangedClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the named property.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

using System;

namespace MediaBaseMobile.UI
{
    /// <summary>
    /// This class holds holds the requried info to create/validate field.
    /// </summary>
    public class FieldInfo
    {
        string name;
        string title;
        /// <summary>
        /// Type keeps the zero value of FieldType unless the three-argument constructor sets it.
        /// The parameterless constructor also leaves Name and Title null.
        /// </summary>
        FieldType type;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public FieldType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        public FieldInfo(string name, string title)
        {
            // This constructor leaves Type at the zero value of FieldType.
            this.Name = name;
            this.Title = title;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <param name="type">The type.</param>
        public FieldInfo(string name, string title, FieldType type)
        {
            this.Name = name;
            this.Title = title;
            // Type is assigned last, after Name and Title, and is the only extra step compared
            // with the two-argument constructor.
            this.Type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldInfo"/> class.
        /// </summary>
        public FieldInfo()
        {
        }
    }
}

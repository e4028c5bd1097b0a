/*
 * Holds a song's name and an optional length as plain strings, and formats them for display.
 */
namespace MediaBase.BusinessObjects
{
    #region Using Directives
    using System;
    #endregion
    
   [Serializable()]
   public class Song
   {
   private string length;
   private string name;
   #region Constructors
   /// <summary>
   /// Leaves the length null, so ToString returns only the name.
   /// </summary>
   public Song(string name)
   {
   this.Name=name;
   }
   public Song(string name, string length)
   {
   this.Length=length;
   this.Name=name;
   }
   #endregion
   #region Properties
   public string Length
   {
   get
   {
   return (this.length);
   }
   set
   {
   this.length=value;
   }
   }
   public string Name
   {
   get
   {
   return (this.name);
   }
   set
   {
   this.name=value;
   }
   }
   #endregion
   #region Methods
   public override string ToString ()
   {
   // Adds the length in parentheses only when it is non-null and not blank after trimming; for
   // example, "Intro" with "3:05" gives "Intro (3:05)", but with " " gives "Intro".
   if(this.Length != null && this.Length.Trim() != string.Empty)
   return this.Name + " (" + this.Length + ")";
   else
   return this.Name;
   }
   #endregion
   }
}

// Stand-in for the ERP host's API (Soneta.Business and its UI and licence parts): the host is not on
// these machines. It holds only the members that the add-in calls; the data lives in the session's tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business
{
    public interface ISessionable
    {
        Session Session { get; }
    }

    public class Session : ISessionable
    {
        readonly Dictionary<Type, object> moduly = new Dictionary<Type, object>();

        public Session(string nazwaOperatora)
        {
            Login = new Login { Operator = new Operator { Name = nazwaOperatora } };
        }

        public Login Login { get; }
        Session ISessionable.Session => this;

        /// <summary>
        /// The session's one instance of a module, which holds that module's tables.
        /// </summary>
        public T GetModule<T>() where T : new()
        {
            if (!moduly.TryGetValue(typeof(T), out object modul))
            {
                moduly[typeof(T)] = modul = new T();
            }
            return (T)modul;
        }

        /// <summary>
        /// Rows are changed in place here, so the transaction has nothing to write.
        /// </summary>
        public Transaction Logout(bool edit) => new Transaction();
    }

    public sealed class Transaction : IDisposable
    {
        public void Commit() { }
        public void Dispose() { }
    }

    public class Operator
    {
        public string Name { get; set; }
    }

    public class Login
    {
        public Operator Operator { get; set; }

        /// <summary>
        /// No licence can be had here: the check always refuses.
        /// </summary>
        public void CheckAddinLicence(string producent, string nazwa, string kluczPubliczny, bool produkcja, bool wymagana)
        {
            throw new Licence.LicenceException(string.Format("Brak licencji na dodatek {0} ({1}).", nazwa, producent));
        }
    }

    public class Context : ISessionable
    {
        public Context(Session session)
        {
            Session = session;
        }

        public Session Session { get; }
    }

    public abstract class SerializableContextBase
    {
        protected SerializableContextBase(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Session Session => Context.Session;

        protected void OnChanged() { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ContextAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute { }

    [Flags]
    public enum ActionMode { SingleSession = 1, ConfirmSave = 2, Progress = 4 }

    public enum ActionTarget { Toolbar }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public ActionMode Mode { get; set; }
        public ActionTarget Target { get; set; }
    }

    /// <summary>
    /// Registers a worker for the list whose type is given; the host reads it from the add-in's assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class WorkerAttribute : Attribute
    {
        public WorkerAttribute(Type workerType, Type dataType)
        {
            WorkerType = workerType;
            DataType = dataType;
        }

        public Type WorkerType { get; }
        public Type DataType { get; }
    }

    public class Features : Dictionary<string, object>
    {
        public ICollection<string> Definitions => Keys;
    }

    public class SubTable : IEnumerable
    {
        readonly IEnumerable wiersze;

        public SubTable(IEnumerable wiersze)
        {
            this.wiersze = wiersze;
        }

        public View CreateView() => new View(this);
        public IEnumerator GetEnumerator() => wiersze.GetEnumerator();
    }

    public class Table : SubTable
    {
        readonly List<object> lista;

        public Table() : this(new List<object>()) { }

        Table(List<object> lista) : base(lista)
        {
            this.lista = lista;
        }

        public void Add(object wiersz) => lista.Add(wiersz);
    }

    /// <summary>
    /// A table's rows picked by a key, as in WgTyp[typ].
    /// </summary>
    public class Key<K>
    {
        readonly Func<K, SubTable> wybierz;

        public Key(Func<K, SubTable> wybierz)
        {
            this.wybierz = wybierz;
        }

        public SubTable this[K klucz] => wybierz(klucz);
    }

    public class View : IEnumerable
    {
        public View(SubTable tabela)
        {
            OriginalSubTable = tabela;
        }

        public SubTable OriginalSubTable { get; }
        public Context Context { get; set; }
        public Condition Condition { get; set; }

        List<object> Wiersze => OriginalSubTable.Cast<object>().Where(w => Condition == null || Condition.Spelnia(w)).ToList();
        public int Count => Wiersze.Count;
        public object this[int index] => Wiersze[index];
        public IEnumerator GetEnumerator() => Wiersze.GetEnumerator();
    }

    public class Condition
    {
        readonly Func<object, bool> test;

        protected Condition(Func<object, bool> test)
        {
            this.test = test;
        }

        internal bool Spelnia(object wiersz) => test(wiersz);

        public static Condition operator &(Condition a, Condition b) => a == null ? b : new Condition(w => a.test(w) && b.test(w));
    }

    /// <summary>
    /// Tests the value at a dotted field path of the row, such as "Dokument.Ewidencja.Definicja.Symbol";
    /// a null on the way gives a null value.
    /// </summary>
    public abstract class FieldCondition : Condition
    {
        protected FieldCondition(string pole, Func<object, bool> test) : base(w => test(Wartosc(w, pole))) { }

        static object Wartosc(object wiersz, string pole)
        {
            foreach (string nazwa in pole.Split('.'))
            {
                wiersz = wiersz?.GetType().GetProperty(nazwa).GetValue(wiersz);
            }
            return wiersz;
        }

        public class Equal : FieldCondition
        {
            public Equal(string pole, object wartosc) : base(pole, w => Equals(w, wartosc)) { }
        }

        public class GreaterEqual : FieldCondition
        {
            public GreaterEqual(string pole, IComparable wartosc) : base(pole, w => w != null && wartosc.CompareTo(w) <= 0) { }
        }

        public class LessEqual : FieldCondition
        {
            public LessEqual(string pole, IComparable wartosc) : base(pole, w => w != null && wartosc.CompareTo(w) >= 0) { }
        }

        public class In : FieldCondition
        {
            public In(string pole, object[] wartosci) : base(pole, w => wartosci.Contains(w)) { }
        }

        public class FieldBool : FieldCondition
        {
            public FieldBool(string pole) : base(pole, w => Equals(w, true)) { }
        }

        public class Null : FieldCondition
        {
            public Null(string pole, bool pusty) : base(pole, w => (w == null) == pusty) { }
        }
    }
}

namespace Soneta.Business.UI
{
    public enum MessageBoxInformationType { Information, Error }

    public class MessageBoxInformation
    {
        public MessageBoxInformation(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; }
        public string Text { get; set; }
        public MessageBoxInformationType Type { get; set; }
        public Func<object> YesHandler { get; set; }
        public Func<object> NoHandler { get; set; }
    }
}

namespace Soneta.Business.Licence
{
    public class LicenceException : Exception
    {
        public LicenceException(string message) : base(message) { }
    }
}

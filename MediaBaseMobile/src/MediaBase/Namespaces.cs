// Namespaces that the files import but hold no type the program uses.
namespace MediaBase.Interfaces { }
namespace MediaBase.Data { }
namespace MediaBase.Domain { }
namespace MediaBase.Domain.Repositories { }
namespace MediaBase.DomainJBL.Repositories { }

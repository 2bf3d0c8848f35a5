// Values of GachaOffer.paymentType. The constants of a file make a class named after the file.

namespace csharp ThriftDataModel

const i32 Hard = 1
const i32 Soft = 2

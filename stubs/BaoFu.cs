// Stand-in for BaoFu's account service (a billing service, not rebuilt): it keeps the applications it is sent and
// answers them not opened. Only a test's own in-process call to Open opens an account.
using System.Collections.Concurrent;

namespace QuaviNia.BaoFu.Payment.Dtos
{
    public class CreateAccountQueryResponseDto
    {
        public Guid RegisterId { get; set; }
        public bool Opened { get; set; }
        public string State { get; set; }
        public string ContractNo { get; set; }
    }

    public class BfAccountCreateResponseDto : CreateAccountQueryResponseDto { }

    public class AccountModifyResponseDto
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}

namespace QuaviNia.BaoFu.Payment
{
    using QuaviNia.BaoFu.Payment.Dtos;

    public class BaoFuStandIn
    {
        private readonly ConcurrentDictionary<Guid, CreateAccountQueryResponseDto> _accounts = new();

        public CreateAccountQueryResponseDto Register(Guid registerId) =>
            _accounts[registerId] = new CreateAccountQueryResponseDto { RegisterId = registerId, State = "PROCESSING" };

        /// <summary>The opening result; an unknown register id answers null.</summary>
        public CreateAccountQueryResponseDto Query(Guid registerId) => _accounts.GetValueOrDefault(registerId);

        public AccountModifyResponseDto Modify(Guid registerId) =>
            _accounts.ContainsKey(registerId) ? new() { Success = true, Message = "SUCCESS" } : new() { Message = "账户不存在" };

        /// <summary>For tests only: BaoFu opens the account.</summary>
        public void Open(Guid registerId) => (_accounts[registerId].Opened, _accounts[registerId].State, _accounts[registerId].ContractNo) = (true, "SUCCESS", "BF" + registerId.ToString("N")[..10]);
    }
}

/*
 * Four keys numbered 0 to 3 in declaration order, so reordering them changes their values.
 */
namespace Zaldaren.Ioc;

public enum DescribeVoicesClientKeys
{
    Describe,

    DescribeAll,

    Main,

    All
}

namespace Zaldaren.ThreeSixty.Core.Internal.Hardware;

#region Using Directives

#endregion

/// <summary>
/// 32-bit machine code that runs CPUID leaves 0, 1 and, when present, 0x80000001, writing the
/// registers into a buffer passed as the third stack argument.
/// </summary>
internal sealed class _cpuid32Bytes
{ // sounds gross :)
    /// <summary>
    /// The buffer needs 48 bytes: leaf 0 at 0x00, leaf 1 at 0x10, leaf 0x80000001 at 0x20. Leaf 1
    /// EBX loses its top byte, the per-core APIC ID, so every core reports the same value. Without
    /// the extended leaf, bytes 0x20 to 0x2F stay as the caller left them.
    /// </summary>
    internal static byte[] bytes = {
        /* 
         Disassembly of section .text:
  
         00000000 <cpuid32bytes>:
         0:   55                      push   %ebp
         1:   8b ec                   mov    %esp,%ebp
         3:   60                      pusha
         4:   8b 7d 10                mov    0x10(%ebp),%edi
         7:   33 c0                   xor    %eax,%eax
         9:   0f a2                   cpuid
         b:   89 07                   mov    %eax,(%edi)
         d:   89 5f 04                mov    %ebx,0x4(%edi)
        10:   89 4f 08                mov    %ecx,0x8(%edi)
        13:   89 57 0c                mov    %edx,0xc(%edi)
        16:   33 c0                   xor    %eax,%eax
        18:   40                      inc    %eax
        19:   0f a2                   cpuid
        1b:   89 47 10                mov    %eax,0x10(%edi)
        1e:   81 e3 ff ff ff 00       and    $0xffffff,%ebx
        24:   89 5f 14                mov    %ebx,0x14(%edi)
        27:   89 4f 18                mov    %ecx,0x18(%edi)
        2a:   89 57 1c                mov    %edx,0x1c(%edi)
        2d:   b8 00 00 00 80          mov    $0x80000000,%eax
        32:   0f a2                   cpuid
        34:   3d 01 00 00 80          cmp    $0x80000001,%eax
        39:   72 13                   jb     4e <end>
        3b:   b8 01 00 00 80          mov    $0x80000001,%eax
        40:   0f a2                   cpuid
        42:   89 47 20                mov    %eax,0x20(%edi)
        45:   89 5f 24                mov    %ebx,0x24(%edi)
        48:   89 4f 28                mov    %ecx,0x28(%edi)
        4b:   89 57 2c                mov    %edx,0x2c(%edi)
        */
       0x55, 0x8b, 0xec, 0x60, 0x8b, 0x7d, 0x10, 0x33,
       0xc0, 0x0f, 0xa2, 0x89, 0x07, 0x89, 0x5f, 0x04,
       0x89, 0x4f, 0x08, 0x89, 0x57, 0x0c, 0x33, 0xc0,
       0x40, 0x0f, 0xa2, 0x89, 0x47, 0x10, 0x81, 0xe3,
       0xff, 0xff, 0xff, 0x00, 0x89, 0x5f, 0x14, 0x89,
       0x4f, 0x18, 0x89, 0x57, 0x1c, 0xb8, 0x00, 0x00,
       0x00, 0x80, 0x0f, 0xa2, 0x3d, 0x01, 0x00, 0x00,
       0x80, 0x72, 0x13, 0xb8, 0x01, 0x00, 0x00, 0x80,
       0x0f, 0xa2, 0x89, 0x47, 0x20, 0x89, 0x5f, 0x24,
       0x89, 0x4f, 0x28, 0x89, 0x57, 0x2c, 0x61, 0x33,
       0xc0, 0xc9, 0xc2, 0x10, 0x00
    };
}
